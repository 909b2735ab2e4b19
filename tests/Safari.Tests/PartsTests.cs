/*
 * Checks two engine-side parts on a fresh Loading run: the post-processing MaterialFactory's
 * per-shader cache and its disposal, and the example wheel controller's spin cap and motion
 * amount.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PartsTests
{
    [Fact]
    public void MaterialFactory_makes_one_material_per_shader_and_destroys_them()
    {
        Play.Start();
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal(("PostFX - Bloom", HideFlags.DontSave), (bloom.name, bloom.hideFlags));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Nothing"));
        // A second failing lookup throws again, so an unknown shader is never cached.
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Nothing"));
        factory.Dispose();
        Host.Frame();
        Assert.False(bloom);
        // Dispose empties the cache, so the same shader now yields a new material.
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void Wheel_spins_up_to_its_cap_and_sends_a_clamped_motion_amount()
    {
        Play.Start();
        var wheel = new GameObject("Wheel");
        var body = wheel.AddComponent<Rigidbody>();
        var renderer = wheel.AddComponent<Renderer>();
        renderer.material = new Material(Shader.Find("Standard"));
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 50;
        controller.motionVectorRenderer = renderer;
        int motion = Shader.PropertyToID("_MotionAmount");
        Host.Press(KeyCode.UpArrow, true);
        Host.Run(0.2f);
        Assert.Equal(0.09f, renderer.material.GetFloat(motion), 3);
        Host.Run(3);
        // With UpArrow held, three more seconds bring the x spin to its −100 cap and the motion
        // amount to its 0.25 clamp.
        Assert.Equal((-100f, 0.25f), (body.angularVelocity.x, renderer.material.GetFloat(motion)));
    }
}
