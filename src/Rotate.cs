/*
 * Spins the object every frame by rotateX, rotateY and rotateZ degrees per second, scaled by
 * rotateSpeed.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public float		rotateX;
	public float		rotateY;
	public float		rotateZ;
	public float		rotateSpeed = 1;
	
	// Update is called once per frame
	void Update () {

		// X turns about Vector3.left, so a positive rotateX turns the opposite way to +X; a
		// rotateY of 90 at speed 1 makes a quarter turn each second.
		transform.Rotate( Vector3.left , rotateX * Time.deltaTime * rotateSpeed );
		transform.Rotate (Vector3.up , rotateY * Time.deltaTime * rotateSpeed );
		transform.Rotate (Vector3.forward , rotateZ * Time.deltaTime * rotateSpeed );
		
		
	}
}
