using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's roads: points joined by two-way links.
/// </summary>
[Serializable]
public class MapGraph
{
	public Vector3[] Points = new Vector3[0];

	/// <summary>
	/// Pairs of indices into Points, one pair for each link.
	/// </summary>
	public int[] Links = new int[0];

	/// <summary>
	/// The route from start over the shortest chain of links between the points nearest start and
	/// end, on to end; null when the roads do not join them.
	/// </summary>
	public Vector3[] CalculatePath (Vector3 start, Vector3 end)
	{
		int from = GetNearest (start), to = GetNearest (end);
		if (from < 0) {
			return null;
		}

		var distances = new float[Points.Length];
		var previous = new int[Points.Length];
		var open = new List<int> ();
		for (int i = 0; i < Points.Length; i++) {
			distances[i] = float.PositiveInfinity;
			previous[i] = -1;
			open.Add (i);
		}
		distances[from] = 0f;

		while (open.Count > 0) {
			int nearest = open[0];
			foreach (int point in open) {
				if (distances[point] < distances[nearest]) {
					nearest = point;
				}
			}
			if (nearest == to || float.IsPositiveInfinity (distances[nearest])) {
				break;
			}
			open.Remove (nearest);

			for (int i = 0; i + 1 < Links.Length; i += 2) {
				int other = Links[i] == nearest ? Links[i + 1] : Links[i + 1] == nearest ? Links[i] : -1;
				if (other >= 0 && distances[nearest] + Vector3.Distance (Points[nearest], Points[other]) < distances[other]) {
					distances[other] = distances[nearest] + Vector3.Distance (Points[nearest], Points[other]);
					previous[other] = nearest;
				}
			}
		}

		if (float.IsPositiveInfinity (distances[to])) {
			return null;
		}

		var route = new List<Vector3> { end };
		for (int point = to; point >= 0; point = previous[point]) {
			route.Insert (0, Points[point]);
		}
		route.Insert (0, start);
		return route.ToArray ();
	}

	private int GetNearest (Vector3 position)
	{
		int nearest = -1;
		for (int i = 0; i < Points.Length; i++) {
			if (nearest < 0 || (Points[i] - position).sqrMagnitude < (Points[nearest] - position).sqrMagnitude) {
				nearest = i;
			}
		}
		return nearest;
	}
}
