using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TouchControlTests
{
    [Fact]
    public void PedalsSetMoveCarAndHandbrake()
    {
        TouchControl control = (TouchControl)new GameObject("controls").AddComponent(typeof(TouchControl));
        control.accelerator = new GameObject("accelerator").AddComponent(typeof(GUITexture)) as GUITexture;
        control.accelerator.pixelInset = new Rect(680, 20, 100, 100);
        control.brake = new GameObject("brake").AddComponent(typeof(GUITexture)) as GUITexture;
        control.brake.pixelInset = new Rect(560, 20, 100, 100);
        control.reverse = new GameObject("reverse").AddComponent(typeof(GUITexture)) as GUITexture;
        control.reverse.pixelInset = new Rect(440, 20, 100, 100);

        Input.touches = new[] { new Touch { position = new Vector2(730, 70), phase = TouchPhase.Stationary } };
        control.Update();
        Assert.Equal(1, TouchControl.moveCar);
        Input.touches = new[] { new Touch { position = new Vector2(490, 70), phase = TouchPhase.Began }, new Touch { position = new Vector2(610, 70), phase = TouchPhase.Moved } };
        control.Update();
        Assert.Equal(-1, TouchControl.moveCar);
        Assert.True(TouchControl.handbrake);
        Input.touches = new[] { new Touch { position = new Vector2(730, 70), phase = TouchPhase.Ended } };
        control.Update();
        Assert.Equal(0, TouchControl.moveCar);
        Assert.False(TouchControl.handbrake);
    }
}
