/*
 * Spins the object around a vertical axis through its own position by horizontal mouse drag while
 * the left button is held and touchLegal is set.
 */
using UnityEngine;


public class Rotate : MonoBehaviour {
    private bool isRotating;
    public bool touchLegal = false;
    public float rotateSpeed = 1.0f;
    public float dirction = 1f;

    // Use this for initialization
    private void Start() {

    }

    // Update is called once per frame
    private void Update() {
        RotateView();
    }

    private void RotateView() {
        if(Input.GetMouseButtonDown(0)) {
            isRotating = true;
        }

        if(Input.GetMouseButtonUp(0)) {
            isRotating = false;
        }

        if(isRotating && touchLegal) {
            // A negative dirction flips the axis, reversing the spin.
            transform.RotateAround(transform.position, dirction * Vector3.up, rotateSpeed * Input.GetAxis("Mouse X"));
        }
    }
}
