/*
 * Follows a target from behind at a scaled offset and switches scene fog when the camera crosses
 * waterLevel. Positioning runs only after targetLoaded and only in camMode 0. setCameraSettings
 * supplies pitch, distance and height, and rotate adds to a yaw offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class cam_cs : MonoBehaviour {
    public Text temp;
    
    public Transform target;
    public float smoothing = 5.0f;
    public int camMode;
    private float angle;
    private float b;
    private float x;
    private float y;
    private float z;
    private float e;
    private float height;
    private float distance;
    public float waterLevel;
    public bool isUnderWater;
    public float normalDensity;
    public float underWaterDensity;
    public Color underWaterColor = Color.blue;
    private Color normalColor;
    public Color currentColor;
    private bool isLoaded = false;
    public bool fog = false;
    public FogMode fogMode;

    void Start()
    {
        // The scene's starting fog color and density are kept as the above-water values that
        // setNormal restores.
        normalColor = RenderSettings.fogColor;
        normalDensity = RenderSettings.fogDensity;
    }

    void FixedUpdate()
    {
        if (this.isLoaded)
        {
            // The offset scales with the target's x scale: height 2, distance 5 and scale 1.5 give
            // (0, 3, -7.5).
            Vector3 offSet = new Vector3(0, this.height * this.target.localScale.x, -this.distance * this.target.localScale.x);
            if (this.camMode == 0)
            {
                // Yaw eases 5% of the way to the target's yaw each fixed step; LerpAngle takes the
                // short way across 360 degrees.
                this.x = Mathf.LerpAngle(this.x, this.target.eulerAngles.y, 0.05f);
                // Pitch is the target's z euler angle plus angle, yaw adds the user offset e, and
                // roll is b.
                Quaternion rotation = Quaternion.Euler(this.target.eulerAngles.z + this.angle, this.x + this.e, this.b);
                Vector3 position = rotation * offSet + this.target.position;
                transform.rotation = rotation;
                transform.position = position;
            }
        }

        // water level 이하면 안개처리.
        // underwater 상태로 전환된거랑 비교해서 다르면 필요한 이벤트 함수 동작.
        if ((transform.position.y < this.waterLevel) != this.isUnderWater)
        {
            // Reached only on the fixed step where the camera crosses waterLevel, so fog settings
            // are written once per crossing.
            this.isUnderWater = transform.position.y < this.waterLevel;
            if (this.isUnderWater)
            {
                this.setUnderWater();
            }

            if (this.isUnderWater == false)
            {
                this.setNormal();
            }
        }

        this.fog = RenderSettings.fog;
    }

    void setUnderWater()
    {
        this.currentColor = this.underWaterColor;
        RenderSettings.fogColor = this.underWaterColor;
        RenderSettings.fogDensity = this.underWaterDensity;
        RenderSettings.fogMode = this.fogMode;
    }

    void setNormal()
    {
        this.currentColor = this.normalColor;
        RenderSettings.fogColor = this.normalColor;
        RenderSettings.fogDensity = this.normalDensity;
    }

    public void toggleCamera()
    {
        if (camMode == 0)
        {
            this.camMode = 1;
        }
        else
        {
            this.camMode = 0;
        }
    }

    public void targetLoaded()
    {
        this.isLoaded = true;
    }

    public void updateTarget(Transform newTarget)
    {
        target = newTarget;
    }

    // 회전
    public void rotate(string direction)
    {
        switch (direction)
        {
            case "left":
                // Each call shifts the yaw offset by 2 degrees; any other string leaves it
                // unchanged.
                this.e--;
                this.e--;
                break;
            case "right":
                this.e++;
                this.e++;
                break;
        }
    }

    // cam move
    public void moveCamera(string direction)
    {
        switch (direction)
        {
            case "foward":
                // "foward" is matched as spelled. The move is 0.3 along local z, and in mode 0 the
                // next follow step overwrites the position.
                this.transform.Translate(0, 0, 0.3f);
                break;
            case "backward":
                this.transform.Translate(0, 0, -0.3f);
                break;
        }
    }

    public void setCameraSettings(float angle, float distance, float height)
    {
        this.angle = angle;
        this.distance = distance;
        this.height = height;
    }

    public void switchTarget(Transform target)
    {
        this.target = target;
    }
}
