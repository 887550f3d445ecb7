/*
 * Each frame, sets this object's local position from the gyroscope's attitude, so the wallpaper
 * drifts as the device tilts. Disabling it puts the object back at its starting position.
 */
using UnityEngine;
using UnityEngine.UI;

public class GyroscopeManager : MonoBehaviour
{
    private Gyroscope gyro;
    public Vector3 rot;
    public Vector3 startPos;
    public Text testText;

    private float xSpeed = 0.3f;
    private float ySpeed = 0.6f;


    private void Awake()
    {
        startPos = transform.localPosition;
        gyro = Input.gyro;
    }

    private void Update()
    {
        MoveWallpaper();
    }

    private void MoveWallpaper()
    {

        if (gyro==null)
        {
            return;
        }
        Vector3 angles = gyro.attitude.eulerAngles;

        float xRot = angles.x;
        float yRot = angles.y;

        //对于-180我们应该使用360进行补偿
        if (xRot > 180)
        {
            xRot -= 360;
        }
        if (yRot > 180)
        {
            yRot -= 360;
        }

        // Example: an x angle of 350 becomes -10, scales to -3 and places the object at x = 3.
        // After scaling, x is clamped to ±50 and y to ±130.
        xRot *= xSpeed;
        yRot *= ySpeed;

        if (xRot > 50)
        {
            xRot = 50;
        }
        if (xRot < -50)
        {
            xRot = -50;
        }
        if (yRot > 130)
        {
            yRot = 130;
        }
        if (yRot < -130)
        {
            yRot = -130;
        }

        transform.localPosition = new Vector3(-xRot, -yRot, 0f);
    }

    private void OnEnable()
    {
        gyro.enabled = true;
    }

    private void OnDisable()
    {
        gyro.enabled = false;
        transform.localPosition = startPos;
    }
}
