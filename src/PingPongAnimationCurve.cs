/*
 * Drives the object's local X rotation from an animation curve over time, playing back and forth
 * beyond the curve's keys.
 */
using UnityEngine;

public class PingPongAnimationCurve : MonoBehaviour {
    public AnimationCurve curve;

    void Start() {
        curve.preWrapMode = WrapMode.PingPong;
        curve.postWrapMode = WrapMode.PingPong;
    }

    // Update is called once per frame
    void Update() {
        transform.localEulerAngles = new Vector3(curve.Evaluate(Time.time), transform.localEulerAngles.y, transform.localEulerAngles.z);
    }
}
