/*
 * Pressing Escape for one frame must reach the input manager's onButtonDown, passing the game
 * manager's own object.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
    [Fact]
    public void BackKeyReachesButtonDownThroughTheInputManager()
    {
        Harness.NewWorld();
        GameManager game = Harness.Boot(1f);
        GameObject pressed = null;
        game.GetInputManager().onButtonDown += b => pressed = b;

        Input.PressKey(KeyCode.Escape);
        Engine.Step();

        Assert.Same(game.gameObject, pressed);
    }
}
