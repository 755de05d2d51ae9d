/*
 * Stores a cracked object given at construction; CreateGrid only writes a debug log line.
 */
namespace Exploder
{
	using UnityEngine;

	internal class FractureGrid
	{
		CrackedObject crackedObject;

		public FractureGrid(CrackedObject obj)
		{
			crackedObject = obj;
		}

		public void CreateGrid()
		{
			Debug.Log("Creating fracture grid!");
		}
	}
}
