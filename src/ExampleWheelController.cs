/*
 * Spins a wheel with arrow-key torque about its local x axis and feeds the spin rate to a
 * motion-blur shader property.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;
    private Rigidbody m_Rigidbody;
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the angular speed cap to 100 rad/s; the division by 100 below maps that cap to 1
        // before clamping.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        //fake motion blur amount
        float motion = -m_Rigidbody.angularVelocity.x / 100;

        if (motionVectorRenderer)
        {
            // For example, an angularVelocity.x of 30 gives -0.3, which is clamped to -0.25.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motion, -0.25f, 0.25f));
        }

    }
}
