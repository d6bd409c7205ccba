using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using UnityEngine;
using Fragment;
using Ionic.Zip;


namespace Fragment
{
	public static class Toolkit
	{
		/// <summary>
		/// Pixels are set one by one and uploaded once by Apply; without Apply the colour would not
		/// show when rendered.
		/// </summary>
		public static Texture2D CreateSolidColorTexture(int width, int height, Color color)
		{
			Texture2D texture = new Texture2D(width, height);
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					texture.SetPixel(x,y, color);
				}
			}

			texture.Apply();
			return texture;
		}

		/// <summary>
		/// Every element needs a renderer; an element without one throws.
		/// </summary>
		public static void EnableShadowCastersFromArray(MonoBehaviour[] array, bool enabled)
		{
			System.Array.ForEach<MonoBehaviour>(array, item => item.renderer.castShadows = enabled);
		}

		/// <summary>
		/// Returns null when no file exists at path. Otherwise it blocks until the WWW request
		/// completes.
		/// </summary>
		public static Texture2D LoadTextureFromPath(string path)
		{  
			if (File.Exists(path)) {
				path = FixFilePathForUnityWWW(path); // Need a file:// on Windows filepaths for file loading to work
				var www = new WWW(path);
				while (!www.isDone) {
	                Debug.Log ("Waiting for www to finish.");
	            }
				
				return www.texture;  
			}

			return null; // No tex
		}
		
		public static string FixFilePathForUnityWWW(string path)
		{
			string initial;
			if (!path.StartsWith("file://") && !path.StartsWith("http://")) {
				initial = "file://";
			} else {
				initial = path.Substring(0,7);
				path = path.Remove(0,7);
			}
			
			if (initial == "file://") {
				path = path.Replace ("/","\\");
			}
			path = path.Insert(0, initial);
			path = path.Trim();
			
			return path;
		}
		
		public static GameObject FindGameObjectInChildren(Transform parent, string name)
		{
			Transform obj = parent.FindByName(name, true, true);
			if (obj != null)
				return obj.gameObject;
			
			return null;
		}
		
		/// <summary>
		/// Object here is UnityEngine.Object, so destroyed objects also count as null. An empty
		/// list returns true.
		/// </summary>
		public static bool AreAllAttributesNotNull(params Object[] attributes)
		{
			foreach(Object attribute in attributes)
			{
				if(attribute == null)
				{
					return false;
				}
			}
			
			return true;
		}

		/// <summary>
		/// An empty list returns false.
		/// </summary>
		public static bool IsAnyXmlNodeNull(params XmlNode[] nodes)
		{
			foreach (XmlNode node in nodes)
			{
				if (node == null)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Direct children only, in sibling order.
		/// </summary>
		public static GameObject[] GetChildren(GameObject go)
		{
			var children = new List<GameObject>();
			for (int i = 0; i < go.transform.childCount; i++)
			{
				children.Add(go.transform.GetChild(i).gameObject);
			}
			return children.ToArray();
		}
		
		/// <summary>
		/// Ignored extensions are matched against FileInfo.Extension, so they need the leading dot,
		/// e.g. .meta. CopyTo is called with overwrite false, so a file already in the destination
		/// throws.
		/// </summary>
		public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, string[] ignoredFileExts=null)
		{
			DirectoryInfo dir = new DirectoryInfo(sourceDirName);
			DirectoryInfo[] dirs = dir.GetDirectories();
			
			if (!dir.Exists)
			{
				throw new DirectoryNotFoundException(
					"Source directory does not exist or could not be found: "
					+ sourceDirName);
			}

			if (!Directory.Exists(destDirName))
			{
				Directory.CreateDirectory(destDirName);
			}
			
			// Get the file contents of the directory to copy.
			FileInfo[] files = dir.GetFiles();
			
			foreach (FileInfo file in files)
			{
				if (IsValidFile(ignoredFileExts, file))
				{
					// Create the path to the new copy of the file.
					string temppath = Path.Combine(destDirName, file.Name);
					
					// Copy the file.
					file.CopyTo(temppath, false);
				}
			}

			// If copySubDirs is true, copy the subdirectories.
			if (copySubDirs)
			{
				foreach (DirectoryInfo subdir in dirs)
				{
					// Create the subdirectory.
					string temppath = Path.Combine(destDirName, subdir.Name);
					
					// Copy the subdirectories.
					DirectoryCopy(subdir.FullName, temppath, copySubDirs, ignoredFileExts);
				}
			}
		
		}
		
		/// <summary>
		/// Skips the copy when both paths resolve to the same full path, since copying a file onto
		/// itself fails. Otherwise an existing destination is overwritten only when replace is set.
		/// </summary>
		public static void FileCopy(string sourceFile, string destinationFile, bool replace )
		{
			char sep = Path.DirectorySeparatorChar;
			string fullSourcePath = Path.GetFullPath(sourceFile).TrimEnd(sep);
			string fullDestinationPath = Path.GetFullPath(destinationFile).TrimEnd(sep);
			if (string.Compare (fullSourcePath, fullDestinationPath) != 0)
			{
				File.Copy(fullSourcePath, fullDestinationPath, replace);
			}
			
		}
		
		/// <summary>
		/// Matching ignores case. A null or empty list accepts every file.
		/// </summary>
		public static bool IsValidFile(string[] ignoredFileExts, FileInfo file)
		{
			if (ignoredFileExts == null || ignoredFileExts.Length == 0)
				return true;
			
			if (ignoredFileExts != null && ignoredFileExts.Length > 0)
			{
				return !(System.Array.Exists(ignoredFileExts, item => item.ToLower().Equals(file.Extension.ToLower())));
			}
			
			return false;
			
		}

		/// <summary>
		/// Counts how many ancestors a game object has in the hierarchy.
		/// </summary>
		/// <returns>The number of parents.</returns>
		/// <param name="go">Go.</param>
		public static int GetNumberOfParents(GameObject go)
		{
			if (go.transform.parent == null)
			{
				return 0;
			}
			else
			{
				return 1 + GetNumberOfParents(go.transform.parent.gameObject);
			}
		}

		/// <summary>
		/// Reading renderer.material gives each renderer its own material instance, so the texture
		/// does not change shared materials. Null inputs return without doing anything.
		/// </summary>
		public static void SetTextureRecursively(GameObject go, Texture texture)
		{
			if (go == null || texture == null)
			{
				return;
			}

			if (go.renderer != null && go.renderer.material != null)
			{
				go.renderer.material.mainTexture = texture;
			}
			foreach (Transform child in go.transform )
			{
				SetTextureRecursively(child.gameObject, texture);
			}
		}

		/// <summary>
		/// Null inputs return without doing anything. Only objects whose renderer has a material
		/// get the new one.
		/// </summary>
		public static void SetMaterialRecursively(GameObject go, Material material)
		{
			if (go == null || material == null)
			{
				return;
			}

			if (go.renderer != null && go.renderer.material != null)
			{
				go.renderer.material = material;
			}

			foreach (Transform child in go.transform )
			{
				SetMaterialRecursively(child.gameObject, material);
			}
		}

		/// <summary>
		/// Picks the object with the fewest ancestors. OrderBy is stable, so ties go to the
		/// earliest in the array. An empty array returns null.
		/// </summary>
		public static GameObject GetRootObject(GameObject[] gos)
		{
			List<Pair<GameObject, int>> weights = new List<Pair<GameObject, int>>();
			for (int i = 0; i < gos.Length; i++)
			{
				weights.Add(new Pair<GameObject, int>(gos[i], GetNumberOfParents(gos[i])));
			}

			if (weights.Count > 0)
			{
				weights = weights.OrderBy(pair => pair.Second).ToList();
				return weights[0].First;
			}

			return null;
		}

		/// <summary>
		/// Helper for raycasting for screen points
		/// </summary>
		/// <param name="hit">The RaycastHit variable that the raycast will save to.</param>
		/// <param name="screenPosition">The screen point to cast from.</param>
		/// <param name="layerMask">The layer mask for this raycast. Defaults to all layers.</param>
		public static bool RaycastMousePosition( out RaycastHit hit, Vector2 screenPosition, int layerMask = Physics.DefaultRaycastLayers)
		{
			// Needs a camera tagged MainCamera, since Camera.main is null without one.
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPosition.x,screenPosition.y));
			return Physics.Raycast(ray,out hit, Mathf.Infinity,layerMask);
		}

		/// <summary>
		/// Wraps the value into 0..360 with both ends kept: -90 gives 270, 725 gives 5, and 360
		/// stays 360.
		/// </summary>
		public static float ClampAngle(float value)
		{
			if (value < 0)
			{
				return ClampAngle(360 + value);
			}
			else if (value > 360)
			{
				return ClampAngle(value - 360);
			}

			return value;
		}

		/// <summary>
		/// Calculates the largest size of an object (in x,y,z)
		/// </summary>
		/// <returns>The object size.</returns>
		/// <param name="go">Go.</param>
		public static Vector3 CalculateObjectSize(GameObject go, Vector3 size = default(Vector3))
		{
			if (go.renderer != null)
			{
				size.x = Mathf.Max(go.renderer.bounds.size.x, size.x);
				size.y = Mathf.Max(go.renderer.bounds.size.y, size.y);
				size.z = Mathf.Max(go.renderer.bounds.size.z, size.z);
			}

			foreach (Transform child in go.transform)
			{
				size = CalculateObjectSize(child.gameObject, size);
			}

			return size;
		}
		
		/// <summary>
		/// Drops y when useZasY is set, otherwise z. E.g. (0,5,0) to (3,9,4) gives 5 by default.
		/// </summary>
		public static float XYDist(Vector3 vec1, Vector3 vec2, bool useZasY = true)
		{
			if (useZasY) {
				vec1.y = 0;
				vec2.y = 0;
			} else {
				vec1.z = 0;
				vec2.z = 0;
			}
			
			return (vec2 - vec1).magnitude;
		}
		
		/// <summary>
		/// FindObjectsOfType returns only active objects, so inactive ones on the layer are left
		/// out.
		/// </summary>
		public static GameObject[] FindGameObjectsWithLayer(int layer) {
			GameObject[] goArray = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
			var goList = new List<GameObject>();
			for (int i = 0; i < goArray.Length; i++) {
				if (goArray[i].layer == layer) {
					goList.Add(goArray[i]);
				}
			}
			return goList.ToArray();
		}
		
		/// <summary>
		/// This is a helper function for obtaining the project (title) name. It returns the folder in which the game resides, but only 
		/// to the second to last directory, since it's mean to be used for getting the Application/folder/Fragment_Assets dir.
		/// </summary>
		/// <returns>The product name.</returns>
		public static string GetProductName()
		{
			var paths = Application.dataPath.Split('/');
			return paths[paths.Length-2];
		}
	}

}
