using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class InputStateTests
    {
        private static InputState Frame(Keys[] keys, int mouseX, int mouseY, bool pressed, double msec)
        {
            MouseState mouse = new MouseState(mouseX, mouseY, 0, pressed ? ButtonState.Pressed : ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            return new InputState(new GamePadState(), new KeyboardState(keys), mouse, msec);
        }

        [Fact]
        public void AMouseDragHeldOverHalfASecondSteersOverTheKeys()
        {
            Frame(new Keys[0], 0, 0, false, 0);
            // Pressed at (100, 100): the anchor.
            InputState press = Frame(new Keys[0], 100, 100, true, 1000);
            Assert.False(press.doMove);
            // Dragged, but not yet held for 500 ms: the keys still steer.
            InputState early = Frame(new[] { Keys.Left }, 100, 200, true, 1400);
            Assert.Equal(-0.5f, early.directionX);
            // Held past 500 ms: the unit vector from the anchor, screen down being stick down.
            InputState drag = Frame(new[] { Keys.Left }, 100, 200, true, 1600);
            Assert.Equal(0f, drag.directionX, 3);
            Assert.Equal(-1f, drag.directionY, 3);
            Assert.True(drag.doMove);
            // Released: no steering.
            InputState released = Frame(new Keys[0], 100, 200, false, 1700);
            Assert.False(released.doMove);
            // Held past 500 ms with the cursor still at the anchor: no direction, no steering.
            Frame(new Keys[0], 300, 300, true, 2000);
            Assert.False(Frame(new Keys[0], 300, 300, true, 2600).doMove);
        }
    }
}
