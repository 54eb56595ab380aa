/*
 * An ordered list of move points; Swap exchanges two entries by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovePath : MonoBehaviour {

	public List<MovePoint> points;

	public void Swap( int pIndexA, int pIndexB ) {
		MovePoint holder = points[pIndexA];
		points[pIndexA] = points[pIndexB];
		points[pIndexB] = holder;
	}
}
