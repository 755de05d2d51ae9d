using UnityEngine;

/// <summary>
/// Empty behaviour; it has no runtime effect.
/// </summary>
public class ObjectPhysicsStop : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
