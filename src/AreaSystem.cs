/*
 * Keeps a registry of areas and the connections between them, and AddUnique keeps both lists free
 * of duplicates. Removing an area also removes every connection that references it. Queries return
 * array copies of the internal lists. The constructor announces each new instance through the
 * static AreaSystemCreated event.
 */
using System;
using System.Collections.Generic;
using Fragment;
using Fragment.Pathfinding;

public class AreaSystem : IManager {
	public void CleanUp() {
		// Only areas are cleared; registered connections stay in the list.
		_allAreas.Clear();
	}

	public AreaSystem() {
		// Field initializers run before the constructor body, so subscribers receive an instance
		// whose lists already exist.
		AreaSystemCreated(this);
	}

	public static event Action<AreaSystem> AreaSystemCreated = a => { };

	private List<IArea> _allAreas = new List<IArea>();
	private List<IAreaConnection> _allConnections = new List<IAreaConnection>();

	public bool AddArea(IArea area) {
		return _allAreas.AddUnique(area);
	}

	public bool AddConnection(IAreaConnection connection) {
		return _allConnections.AddUnique(connection);
	}

	public void RemoveAreas(params IArea[] areas) {
		foreach (var area in areas) {
			_allAreas.Remove(area);
			var connections = GetConnections(area);
			RemoveConnections(connections);
		}
	}

	public void RemoveConnections(params IAreaConnection[] connections) {
		foreach (var connection in connections) {
			_allConnections.Remove(connection);
		}
	}

	public IArea[] GetAreas() {
		return _allAreas.ToArray();
	}

	public IAreaConnection[] GetConnections() {
		return _allConnections.ToArray();
	}

	public IAreaConnection[] GetConnections(IArea area) {
		var list = new List<IAreaConnection>();
		foreach (var tmpConnection in _allConnections) {
			if (tmpConnection.HasArea(area)) {
				// The lookup is linear over all connections and matches any connection whose
				// HasArea returns true for this area.
				list.AddUnique(tmpConnection);
			}
		}
		return list.ToArray();
	}

	public IArea[] GetConnectedAreas(IArea area) {
		var connections = GetConnections(area);
		var connectedAreas = new List<IArea>();
		foreach (var connection in connections) {
			// When several connections lead to the same neighbour, AddUnique keeps that area only
			// once.
			connectedAreas.AddUnique(connection.GetAnotherArea(area));
		}
		return connectedAreas.ToArray();
	}

	public void AddAreas(params IArea[] areas) {
		foreach (var area in areas) {
			AddArea(area);
		}
	}
}
