/*
 * Spins this object continuously around a chosen negative local axis. It eases up to
 * maxRotationSpeed while rotationStatus is on and eases back to a standstill when it is off.
 * UseButton only flips that flag, and Update does the ramping and turning every frame.
 */
using UnityEngine;

public class ObjectRotationAnimation : MachineButtonAnimation
{
    public GameObject rotatedObject;
    float rotationSpeed;

    public enum RotationAxis {
        X,
        Y,
        Z
    }

    public float maxRotationSpeed = 750f;

    public bool rotationStatus;

    public RotationAxis rotationAxis;

    void Update()
    {
        if (rotationStatus)
        {
            if (rotationSpeed < maxRotationSpeed)
            {
                // Spin-up gains 500 per second, so reaching the default 750 takes 1.5 seconds; the
                // cap stops it overshooting.
                rotationSpeed += Time.deltaTime * 500f;

                if (rotationSpeed > maxRotationSpeed)
                {
                    rotationSpeed = maxRotationSpeed;
                }
            }
        }
        else
        {
            if (rotationSpeed > 0)
            {
                // Spin-down loses 750 per second, so a full 750 stops in one second, and the clamp
                // keeps the speed from going below zero.
                rotationSpeed -= Time.deltaTime * 750f;

                if (rotationSpeed < 0)
                {
                    rotationSpeed = 0;
                }
            }
        }

        if (rotationAxis == RotationAxis.X)
        {
            // The speed is in degrees per second, scaled by frame time.
            this.transform.Rotate(new Vector3(-1f, 0, 0) * rotationSpeed * Time.deltaTime);
        }
        else if (rotationAxis == RotationAxis.Y)
        {
            this.transform.Rotate(new Vector3(0, -1f, 0) * rotationSpeed * Time.deltaTime);
        }
        else if (rotationAxis == RotationAxis.Z)
        {
            this.transform.Rotate(new Vector3(0, 0, -1f) * rotationSpeed * Time.deltaTime);
        }
    }

    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (!b)
        {
            b = !b;
            rotationStatus = false;
        }
        else if (b)
        {
            b = !b;
            rotationStatus = true;
        }
    }
}
