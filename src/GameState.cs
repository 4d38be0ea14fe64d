/*
 * Keeps the player's progress and settings and stores them as text files. The constructor asks for
 * a storage device, builds the three save-slot paths and the config path from its container, then
 * loads the config; later file access goes through those static paths. The current stage, the
 * accumulated play time and the per-stage lists of lines are changed by the stage methods. save
 * and load write and read them together in one slot format, which getFileDes also reads to
 * describe each slot. Volumes and the full-screen flag go to a separate config file through
 * configSave and configLoad.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace MayonakaMayoiga
{
    /// <summary>
    /// 状態の保持.
    /// </summary>
    internal class GameState : IGameState
    {
        /// <summary>
        /// The values double as indexes into stageName and stageData, so the enum and stageName
        /// must stay in the same order.
        /// </summary>
        protected enum stageID
        {
            SID_PROLOG = 0,
            SID_STAGE1 = 1,
        };

        /// <summary>
        /// One save slot per entry; FileNumber and getFileDes take the slot count from this array's
        /// length.
        /// </summary>
        protected static string[] fileNames = { "savefile1.sv", "savefile2.sv", "savefile3.sv" };
        protected static string savetitleStrNodata = "NO DATA";
        protected static string configFileName = "config.sv";
        protected static string storageContainerName = "savefiles_MAYOIGA_trial";

        /// <summary>
        /// getGameStage matches on these exact strings, so renaming an entry changes which stage
        /// object is built.
        /// </summary>
        protected string[] stageName = { "プロローグ", "客間" };

        private Game game;
        /// <summary>
        /// Play time already counted when the session began: zero for a new game, the loaded time
        /// after load.
        /// </summary>
        private TimeSpan startTime;
        protected stageID currentStageID;
        protected TimeSpan totalTime;
        /// <summary>
        /// One list of text lines per stage, filled by the stage objects and written to save files
        /// between "-----" separators.
        /// </summary>
        protected List<string>[] stageData;

        protected bool isFullScreen;
        protected float musicVolume;
        protected float seVolume;

        /// <summary>
        /// Static and rebuilt by each constructor; the entries stay null when no storage device was
        /// chosen, which makes checkFilePath reject every slot.
        /// </summary>
        protected static string[] filePaths;
        protected static string configFilePath;

        public string CurrentStageName { get { return stageName[(int)currentStageID]; } }
        public TimeSpan TotalTime { get { return totalTime; } }
        public bool IsFullScreen { get { return isFullScreen; } set { isFullScreen = value; } }
        public float MusicVolume { get { return musicVolume; } set { musicVolume = value; } }
        public float SEVolume { get { return seVolume; } set { seVolume = value; } }
        public static string[] FilePaths { get { return filePaths; } }
        public static int FileNumber { get { return filePaths.Length; } }
        public static string SaveTitleStrNodata { get { return savetitleStrNodata; } }

        public GameState(Game _game)
        {
            game = _game;
            filePaths = new string[fileNames.Length];

            currentStageID = stageID.SID_PROLOG;
            startTime = new TimeSpan(0, 0, 0);
            totalTime = new TimeSpan(0, 0, 0);

            isFullScreen = false;
            musicVolume = 1.0f;
            seVolume = 1.0f;

            // The selector is asynchronous; its result is waited for here, so the file paths are
            // set before configLoad below reads config.sv.
            callbackStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));

            stageData = new List<string>[stageName.Length];
            for (int i = 0; i < stageData.Length; ++i)
            {
                stageData[i] = new List<string>();
            }

            configLoad();
        }

        /// <summary>
        /// Resolves the selector result. On success, each slot path is the container path joined
        /// with its file name; on failure, the paths stay null and an error box is shown.
        /// </summary>
        protected void callbackStorageDeviceSelector(IAsyncResult ar)
        {
            StorageDevice device = Guide.EndShowStorageDeviceSelector(ar);

            if (device != null)
            {
                StorageContainer container = device.OpenContainer(storageContainerName);

                for (int i = 0; i < fileNames.Length; ++i)
                {
                    filePaths[i] = Path.Combine(container.Path, fileNames[i]);
                }

                configFilePath = Path.Combine(container.Path, configFileName);

                container.Dispose();
            }
            else
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "ストレージが確保できません.\nGameState.callbackStorageDeviceSelector()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
            }
        }

        /// <summary>
        /// Example: with startTime 1:00:00 after a load and a span of 0:10:00 passed in, totalTime
        /// becomes 1:10:00.
        /// </summary>
        public void addTotalTime(TimeSpan totalRealTime)
        {
            totalTime = startTime + totalRealTime;
        }

        public void goNextStage()
        {
            // The last valid ID is stageName.Length - 1, so with two stages the prologue can
            // advance once and the guest room cannot advance.
            if (currentStageID == (stageID)(stageName.Length - 1))
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "次のステージはありません.\nGameState.goNextStage()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
            }
            else
            {
                currentStageID++;
            }
        }
        public void goBackStage()
        {
            if (currentStageID == stageID.SID_PROLOG)
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "前のステージはありません.\nGameState.goBackStage()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
            }
            else
            {
                currentStageID--;
            }
        }

        /// <summary>
        /// Builds the object for the current stage. The room stage is given its stored lines only
        /// when it has any, so a fresh game skips its load call; an unmatched name falls back to a
        /// plain GameProgress.
        /// </summary>
        public GameProgress getGameStage(Game game)
        {
            switch (CurrentStageName)
            {
                case "プロローグ":
                    return new GameStage_Prolog(game);
                case "客間":
                    GameStage_Room1 ret = new GameStage_Room1(game);
                    if (stageData[(int)stageID.SID_STAGE1].Count() != 0)
                    {
                        ret.load(stageData[(int)stageID.SID_STAGE1]);
                    }
                    return ret;
                default:
                    return new GameProgress(game);
            }
        }
        /// <summary>
        /// Hands the current stage's list to the stage object, which writes its state into it for
        /// the next save.
        /// </summary>
        public void saveStageData(GameProgress progress)
        {
            progress.save(stageData[(int)currentStageID]);
        }

        /// <summary>
        /// Slot layout: the stage ID on one line, the play time as hhh:mm:ss on the next, then each
        /// stage's lines followed by "-----". Returns false with a message for an out-of-range slot
        /// number or for a path that is not among the slot paths.
        /// </summary>
        public bool save(int fileNumber)
        {
            if (fileNumber >= filePaths.Length)
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "セーブ先のパス番号が不正です.\nGameState.save()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
                return false;
            }

            string path = filePaths[fileNumber];

            if (checkFilePath(path))
            {
                StreamWriter outStr= File.CreateText(path);

                outStr.WriteLine((int)currentStageID);
                // Days are folded into hours and capped at 999 so the field stays three digits; 1
                // day 2:03:04 is written as 026:03:04, and 50 days as 999 hours.
                int totalHour = totalTime.Days * 24 + totalTime.Hours;
                if (totalHour > 999) totalHour = 999;
                string totalTimeStr = string.Format("{0:000}:{1:00}:{2:00}", totalHour, totalTime.Minutes, totalTime.Seconds);
                outStr.WriteLine(totalTimeStr);

                for (int i = 0; i < stageData.Length; ++i)
                {
                    for (int j = 0; j < stageData[i].Count(); ++j)
                    {
                        outStr.WriteLine(stageData[i][j]);
                    }
                    outStr.WriteLine("-----");
                }
                
                outStr.Dispose();

                return true;
            }
            else
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "セーブ先のパスが不正です.\nGameState.save()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);

                return false;
            }
        }

        /// <summary>
        /// Reads the layout written by save; returns false with a message when the slot number, the
        /// path or the stored stage ID is rejected.
        /// </summary>
        public bool load(int fileNumber)
        {
            if (fileNumber >= filePaths.Length)
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "ロード先のパス番号が不正です.\nGameState.load()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
                return false;
            }

            string path = filePaths[fileNumber];

            if (checkFilePath(path))
            {
                StreamReader inStr = new StreamReader(path);

                if (inStr != null)
                {
                    int newStageID = int.Parse(inStr.ReadLine());
                    // Only IDs below the number of stage names are accepted, so with two stages
                    // only 0 and 1 load.
                    if (newStageID < stageName.Length)
                    {
                        currentStageID = (stageID)newStageID;
                    }
                    else
                    {
                        Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "ステージIDが不正です.\nGameState.load()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
                        inStr.Dispose();
                        return false;
                    }

                    string totalTimeStr = inStr.ReadLine();
                    char[] delimiterChars = { ':' };
                    string[] timeStrs = totalTimeStr.Split(delimiterChars);
                    // Hours above 23 are accepted here, so 026:03:04 becomes 1 day 2:03:04;
                    // startTime is set so that later play time adds to it.
                    totalTime = new TimeSpan(int.Parse(timeStrs[0]), int.Parse(timeStrs[1]), int.Parse(timeStrs[2]));
                    startTime = totalTime;
                }
                else
                {
                    Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "ロード先のパスが不正です.\nGameState.load()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
                    return false;
                }

                // Each block up to a separator goes to the next stage in order; with the lines
                // "-----", "a", "b", "-----", the prologue gets no lines and the guest room gets a
                // and b.
                while(!inStr.EndOfStream)
                {
                    string readStr = inStr.ReadLine();
                    for (int i = 0; i < stageData.Count(); ++i)
                    {
                        // The slot's lines replace whatever the stage held before.
                        stageData[i].Clear();
                        while(!(readStr.Equals("-----")))
                        {
                            stageData[i].Add(readStr);
                            readStr = inStr.ReadLine();
                        }
                        readStr = inStr.ReadLine(); // "-----"スキップ
                    }
                }

                inStr.Dispose();

                return true;
            }
            else
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "ロード先のパスが不正です.\nGameState.load()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);

                return false;
            }
        }

        /// <summary>
        /// A path counts as valid only when it equals one of the slot paths built from the storage
        /// container, so a null path or one outside the slots is refused.
        /// </summary>
        protected bool checkFilePath(string path)
        {
            for (int i = 0; i < filePaths.Length; ++i)
            {
                if (filePaths[i] != null && filePaths[i].Equals(path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills caller-owned arrays, one entry per slot, with the stage name and play time read
        /// from each save's first two lines; a slot without a file gets "NO DATA" and zero. Both
        /// arrays must be exactly as long as the slot list.
        /// </summary>
        public void getFileDes(string[] retTitles, TimeSpan[] retTimes)
        {
            if (retTitles.Length != filePaths.Length || retTimes.Length != filePaths.Length)
            {
                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "配列数が正しくありません.\nGameState.getFileDes()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
                return;
            }

            for (int i = 0; i < filePaths.Length; ++i)
            {
                if (File.Exists(filePaths[i]))
                {
                    StreamReader inStr = new StreamReader(filePaths[i]);

                    retTitles[i] = stageName[int.Parse(inStr.ReadLine())];

                    string totalTimeStr = inStr.ReadLine();
                    char[] delimiterChars = { ':' };
                    string[] timeStrs = totalTimeStr.Split(delimiterChars);
                    retTimes[i] = new TimeSpan(int.Parse(timeStrs[0]), int.Parse(timeStrs[1]), int.Parse(timeStrs[2]));

                    inStr.Dispose();
                }
                else
                {
                    retTitles[i] = savetitleStrNodata;
                    retTimes[i] = new TimeSpan(0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Writes the flag and both volumes one per line, in the order configLoad reads them back.
        /// </summary>
        public bool configSave()
        {
            StreamWriter outStr = new StreamWriter(configFilePath);

            outStr.WriteLine(isFullScreen.ToString());
            outStr.WriteLine(musicVolume.ToString());
            outStr.WriteLine(seVolume.ToString());

            outStr.Dispose();

            return true;
        }

        public bool configLoad()
        {
            // When no config file exists, including when no storage path was set, the settings
            // return to full-screen off and both volumes at 1.0.
            if(File.Exists(configFilePath))
            {
                StreamReader inStr = new StreamReader(configFilePath);

                string boolStr = inStr.ReadLine();
                isFullScreen = bool.Parse(boolStr);
                string musicVolumeStr = inStr.ReadLine();
                musicVolume = float.Parse(musicVolumeStr);
                string seVolumeStr = inStr.ReadLine();
                seVolume = float.Parse(seVolumeStr);

                inStr.Dispose();
            }
            else
            {
                isFullScreen = false;
                musicVolume = 1.0f;
                seVolume = 1.0f;
            }

            return true;
        }
    }
}
