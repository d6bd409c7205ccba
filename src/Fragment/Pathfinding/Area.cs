using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fragment.Pathfinding {
	/// <summary>
	/// A point belongs to an area when it lies inside AreaBounds and inside none of the excluded
	/// bounds.
	/// </summary>
	public class Area : MonoBehaviour, IArea {
		/// <summary>
		/// This is important for the area to be initialized because the Start method can not ensure any order of execution against AreaSystem.Awake.
		/// </summary>
		private static AreaSystem _areaSystem;

		static Area() {
			// Each mission makes its own AreaSystem, which replaces the one cached.
			AreaSystem.AreaSystemCreated += areaSystem => _areaSystem = areaSystem;
		}

		public Bounds AreaBounds;

		/// <summary>
		/// This is used by the editor only.
		/// </summary>
		public int _id = -1;

		private List<Bounds> _excludedBounds = new List<Bounds>();

		private static int _idCounter = 1;

		/// <summary>
		/// Resolved from the active StateObjectHolder and cached for all areas. It stays null while
		/// no holder is active, and the static methods below then throw on the null system.
		/// </summary>
		private static AreaSystem CurrentAreaSystem {
			get {
				if (_areaSystem == null) {
					StateObjectHolder activeStateObjectHolder = StateObjectHolder.GetActiveStateObjectHolder();
					if (activeStateObjectHolder != null) {
						_areaSystem = activeStateObjectHolder.GetManager<AreaSystem>();
					}
				}

				return _areaSystem;
			}
		}

		/// <summary>
		/// Gets an area by its id.
		/// </summary>
		/// <returns>The <see cref="IArea"/> if one  was found with the given id. Otherwise <c>null</c>.</returns>
		public static IArea GetArea(int id) {
			// Array.Find gives null when no id matches, and the first registered area when ids
			// repeat.
			return Array.Find(CurrentAreaSystem.GetAreas(), area => area.Id == id);
		}

		/// <summary>
		/// Adds an <see cref="IArea"/> to the <see cref="AreaSystem"/>.
		/// Will exclude all areas this one intersects with.
		/// </summary>
		/// <param name="area">The <see cref="IArea"/> to add.</param>
		/// <returns>True if the <see cref="IArea"/> was added to the <see cref="AreaSystem"/>, else false.</returns>
		public static bool AddArea(IArea area) {
			var concreteArea = area as Area;
			// Only concrete Area instances are accepted. An area already registered makes
			// AddUnique fail, so re-adding changes no exclusions.
			if (concreteArea != null && CurrentAreaSystem.AddArea(area)) {
				foreach (var tmpArea in CurrentAreaSystem.GetAreas()) {
					var otherArea = tmpArea as Area;
					// Only older areas get the new bounds cut out, so an overlap belongs to the
					// later area. Example: A added, then overlapping B; a point in the overlap is
					// in B only.
					if (otherArea != null && otherArea != concreteArea && otherArea.AreaBounds.Intersects(concreteArea.AreaBounds)) {
						otherArea.ExcludeFromArea(concreteArea.AreaBounds);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets a new unique ID.
		/// </summary>
		/// <returns>The new ID.</returns>
		public static int GetNewId() {
			// Static counter starting at 1, so generated ids are always positive. Ids that an area
			// already holds, set in the editor or generated, are skipped.
			while (Array.Exists(FindObjectsOfType<Area>(), area => area._id == _idCounter)) {
				_idCounter++;
			}
			return _idCounter++;
		}

		/// <summary>
		/// Gets an area at a specific point.
		/// </summary>
		/// <param name="position">The point.</param>
		/// <returns>The <see cref="IArea"/> if one was found, else <c>null</c>.</returns>
		public static IArea GetAreaAtPoint(Vector3 position) {
			// Returns the first match in registration order.
			foreach (var area in CurrentAreaSystem.GetAreas()) {
				if (area.IsPointInArea(position)) {
					return area;
				}
			}

			return null;
		}

		#region Private methods

		private void Start() {
			// -1 marks an id not yet assigned; ids of 0 or above set in the editor are kept.
			if (_id < 0) {
				_id = GetNewId();
			}

			AddArea(this);
		}

		private void OnDrawGizmos() {
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(AreaBounds.center, AreaBounds.size);
		}

		#endregion

		#region IArea implementation

		public int Id {
			get {
				return _id;
			}
		}

		public void ExcludeFromArea(Bounds bounds) {
			// AddUnique keeps the same bounds from being stored twice when an area is
			// re-registered.
			_excludedBounds.AddUnique(bounds);
		}

		public bool IsPointInArea(Vector3 point) {
			if (!AreaBounds.Contains(point)) {
				return false;
			}

			foreach (var bounds in _excludedBounds) {
				if (bounds.Contains(point)) {
					return false;
				}
			}

			return true;
		}

		public IArea[] ConnectedAreas() {
			return CurrentAreaSystem.GetConnectedAreas(this);
		}

		public IArea[] AccessibleAreas() {
			var connectedAreas = CurrentAreaSystem.GetConnectedAreas(this);
			// A neighbour is kept only if it sees an accessible connection back to this area.
			return Array.FindAll(connectedAreas, area => area.IsAccessible(this));
		}

		public bool IsConnected(IArea area) {
			var connectedAreas = CurrentAreaSystem.GetConnectedAreas(this);
			return Array.Exists(connectedAreas, connectedArea => connectedArea == area);
		}

		public bool IsAccessible(IArea area) {
			var connections = CurrentAreaSystem.GetConnections(this);
			foreach (var connection in connections) {
				// One accessible connection that includes the area is enough when several exist.
				if (connection.HasArea(area) && connection.IsAccessible()) {
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
