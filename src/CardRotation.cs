/*
 * Lets the player spin a card around its local Y axis by dragging it, then settles it back to face
 * front. Each Update reads the first touch or the left mouse button and runs the branch for the
 * current CardState. While pressed, it raycasts to grab the card into HOLD. Releasing with motion
 * starts a decelerating spin (ROTATE_SPEED), or for a full turn or more an eased rotation that
 * lands on a whole turn (ROTATE_INT). Otherwise WAIT pauses 0.3 s and REINIT eases the card back
 * to 0 or 360 degrees.
 */
using UnityEngine;

public class CardRotation : MonoBehaviour
{
    public Camera Camera;
    enum CardState
    {
        IDLE,
        HOLD,
        ROTATE_INT,
        REINIT,
        ROTATE_SPEED,
        WAIT,
    }

    CardState State;
    Vector2 MouseStart;
    /// <summary>
    /// Last pointer position. It is kept when nothing is pressed, so the release frame still sees
    /// the final drag position.
    /// </summary>
    Vector2 MouseLast;
    float AngleStart;
    float AngleLast;
    float Speed;
    /// <summary>
    /// Pointer x of the latest and the previous held frame; their gap on release decides between a
    /// fling and a plain stop.
    /// </summary>
    float MouseX;
    float MouseX2;

    public float MaxSpeed = 500.0f;
    public float BackSpeed = 200.0f;
    public float Decceleration = 200.0f;
    public int RangePixel = 5;
    public float SpeedFactor = 5;
    /// <summary>
    /// Degrees of turn per pixel dragged, so a 100 px drag to the right turns the card -20 degrees.
    /// </summary>
    float RotationFactor = 0.2f;

    float IntTime;
    float IntTotalTime;
    float IntValueStart;
    float IntValueEnd;
    float WaitTime;

    void Start()
    {
    }

    public void Init()
    {
        State = CardState.IDLE;
        this.transform.localEulerAngles = Vector3.zero;
    }

    void Update()
    {
        bool bTouch = false;
        Vector2 touchPosition = MouseLast;
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButton(0))
            {
                touchPosition = Input.mousePosition;
                bTouch = true;
            }
        }
        else
        {
            touchPosition = Input.GetTouch(0).position;
            bTouch = true;
        }
        MouseLast = touchPosition;

        if (State == CardState.HOLD)
        {
            if (!bTouch)
            {
                // On release, touchPosition is the last held position, so this compares the final
                // frame's x movement against RangePixel.
                if ( Mathf.Abs( MouseX2-touchPosition.x )>RangePixel )
                {
                    //inertial rotation
                    float InTime = Mathf.Abs(Speed) / Decceleration;

                    float AngleFloat = InTime * Mathf.Abs( Speed ) - InTime * InTime * Decceleration / 2;

                    if ( Speed<0 )
                    {
                        AngleFloat *= -1;
                    }

                    if ( Mathf.Abs( AngleFloat ) >= 360 )
                    {
                        //round 2 or above
                        State = CardState.ROTATE_INT;
                        // Adjusts the target so the card ends on a whole turn; C# % keeps the sign
                        // of the dividend. From y 0: +400 leaves 40, which is removed to land at
                        // 360. +560 leaves 200, so 160 is added to land at 720. -560 leaves -200,
                        // so 160 more is subtracted to land at -720.
                        float AngleTemp = (this.transform.localEulerAngles.y + AngleFloat) % 360;

                        if ( Mathf.Abs(AngleTemp) < 180 )
                        {
                            AngleFloat -= AngleTemp;
                        }
                        else if ( AngleFloat>0 )
                        {
                            AngleFloat += (360 - AngleTemp);
                        }
                        else
                        {
                            AngleFloat -= (360 + AngleTemp);
                        }
                    }
                    else
                    {
                        //round 1
                        State = CardState.ROTATE_SPEED;
                    }

                    // IntValueEnd is an offset added to the start angle in ROTATE_INT.
                    // ROTATE_SPEED does not read these fields.
                    IntValueEnd = AngleFloat;
                    IntValueStart = this.transform.localEulerAngles.y;
                    IntTime = 0;
                    IntTotalTime = InTime;
                }
                else
                {
                    State = CardState.WAIT;
                    WaitTime = Time.time;
                    Speed = 0;
                }
            }
            else
            {
                Vector3 angle = this.transform.localEulerAngles;
                // The angle is computed from the grab point each frame, not accumulated, so it
                // does not drift.
                angle.y = AngleStart + -(touchPosition.x - MouseStart.x) * RotationFactor;
                this.transform.localEulerAngles = angle;

                MouseX2 = MouseX;
                MouseX = touchPosition.x;

                // Speed is smoothed toward this frame's degrees per second with weight
                // deltaTime*SpeedFactor, then clamped to ±MaxSpeed. AngleLast holds the unwrapped
                // drag angle rather than the transform's 0–360 value, so crossing 360 causes no
                // jump.
                Speed = Mathf.Lerp(Speed, ( angle.y - AngleLast ) / Time.deltaTime, Time.deltaTime * SpeedFactor );
                Speed = Mathf.Clamp( Speed,-MaxSpeed,MaxSpeed );
                AngleLast = angle.y;
            }
            return;
        }
        else if (State == CardState.ROTATE_SPEED)
        {
            //normal rotation
            if ( Speed>0 )
            {
                // Speed moves toward zero by Decceleration per second and is clamped at zero so it
                // cannot reverse. Once it reaches zero, WAIT starts.
                Speed -= Decceleration * Time.deltaTime;

                if ( Speed<0 )
                {
                    Speed = 0;
                }
            }
            else if (Speed < 0)
            {
                Speed += Decceleration * Time.deltaTime;

                if (Speed > 0)
                {
                    Speed = 0;
                }
            }

            if (Speed == 0)
            {
                WaitTime = Time.time;
                State = CardState.WAIT;
            }

            Vector3 angle = this.transform.localEulerAngles;
            angle.y += Speed * Time.deltaTime;
            this.transform.localEulerAngles = angle;
        }
        else if ( State == CardState.ROTATE_INT )
        {
            //inertial rotation
            Speed = 0;
            Vector3 angle = this.transform.localEulerAngles;
            IntTime += Time.deltaTime;

            if ( IntTime>=IntTotalTime )
            {
                State = CardState.IDLE;
            }
            IntTime = Mathf.Clamp(IntTime, 0, IntTotalTime);
            // Sine ease-out: t=0.5 maps to about 0.71, so the card covers most of the turn early
            // and slows toward the end.
            float t = IntTime / IntTotalTime;
            t = Mathf.Sin(t * Mathf.PI * 0.5f);
            float angleY = Mathf.Lerp(IntValueStart, IntValueStart + IntValueEnd, t);
            angle.y = angleY;
            this.transform.localEulerAngles = angle;
        }
        else if ( State == CardState.REINIT )
        {
            //after inertial rotation
            IntTime += Time.deltaTime;
            if ( IntTime>=IntTotalTime )
            {
                State = CardState.IDLE;
            }
            IntTime = Mathf.Clamp(IntTime, 0, IntTotalTime);

            Vector3 angle = this.transform.localEulerAngles;
            // A zero duration (card already at 0 or 360) jumps straight to the end value instead
            // of dividing by zero.
            float angleY = Mathf.Lerp(IntValueStart, IntValueEnd, IntTotalTime > 0 ? InOutCubic(IntTime / IntTotalTime) : 1);
            angle.y = angleY;
            this.transform.localEulerAngles = angle;
        }
        else if (State == CardState.WAIT)
        {
            // After 0.3 s the card eases to whichever of 0 and 360 is nearer, at BackSpeed degrees
            // per second. With BackSpeed 200, y 90 returns to 0 in 0.45 s and y 300 goes to 360 in
            // 0.3 s.
            if ( Time.time>WaitTime+0.3f )
            {
                State = CardState.REINIT;
                IntTime = 0;
                IntValueStart = this.transform.localEulerAngles.y;

                if ( IntValueStart > 180 )
                {
                    IntValueEnd = 360.0f;
                    IntTotalTime = (360.0f - IntValueStart) / BackSpeed;
                }
                else
                {
                    IntValueEnd = 0;
                    IntTotalTime = IntValueStart / BackSpeed;
                }
            }
        }
        

        if ( !bTouch )
        {
            return;
        }

        if (Camera == null)
        {
            return;
        }

        //check if clicked
        if (GetComponentsInChildren<iTween>().Length > 0)
        {
            return;
        }

        Ray ray = Camera.ScreenPointToRay(touchPosition);
        RaycastHit hit = new RaycastHit();
        // The raycast is limited to this object's layer and 10000 units. HOLD returns earlier, so
        // grabbing works in any other state, and touching a spinning card stops it and starts a
        // new drag.
        if (Physics.Raycast(ray, out hit, 10000, 1 << this.gameObject.layer)
            && hit.collider.gameObject == this.gameObject)
        {
            State = CardState.HOLD;
            MouseStart = touchPosition;
            AngleStart = this.transform.localEulerAngles.y;
            AngleLast = AngleStart;
            MouseX = touchPosition.x;
            MouseX2 = touchPosition.x;
            Speed = 0;
        }
    }

    /// <summary>
    /// Cubic ease-in-out on 0..1: 0.25 gives 0.0625, 0.5 gives 0.5, and 0.75 gives 0.9375.
    /// </summary>
    float InOutCubic( float f )
    {
        f *= 2;
        if ( f<1 )
        {
            return 0.5f * f * f * f;
        }
        f -= 2;
        return 0.5f * (f * f * f + 2);
    }
}
