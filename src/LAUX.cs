/*
 * A grab-bag of static helpers for a Unity game: easing and range math, scene searches by name,
 * full path or component type, object replacement, Bezier evaluation, color and vector tweaks, and
 * an Android language lookup. The global searches start from Resources.FindObjectsOfTypeAll, which
 * returns every loaded GameObject, inactive ones and prefab assets included, and match either an
 * exact name or the slash-joined path built by GetGameObjectPath. The path-scoped searches first
 * resolve a root with FindGameObjectFullPath, then flatten its descendants with GetHierarchy
 * before filtering. The only instance method, BoxParticleEmit, draws its randomness from the
 * mNoise field.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LAUX
{
	/// <summary>
	/// Only BoxParticleEmit reads this field, which is why that method is an instance method.
	/// </summary>
	LNoise mNoise = new LNoise();				//Random number generator

	//Interpolation functions
	public static float SmoothStep(float value)
	{
		// Inputs outside 0..1 are clamped first, so they return exactly 0 or 1; for example 0.5
		// gives 0.25 * 2 = 0.5.
		value = Mathf.Clamp01(value);
		return value * value * (3 - 2 * value);
	}
	public static float EaseIn(float value)
	{
		// Uses the first half of the smoothstep curve, stretched to span 0..1, with no clamping:
		// 0.5 maps to 0.25, giving 0.3125, and 1 gives 1.
		float valueDouble = value * 0.5f;
		return valueDouble * valueDouble * (3 - 2 * valueDouble) * 2;
	}
	public static float EaseOut(float value)
	{
		// Uses the second half of the smoothstep curve, shifted and doubled: 0 gives 0, 0.5 maps
		// to 0.75 and gives 0.6875, and 1 gives 1.
		float valueDouble = value * 0.5f + 0.5f;
		return (valueDouble * valueDouble * (3 - 2 * valueDouble) - 0.5f) * 2;
	}
	public static float Blend(float v1, float v2, float weight)
	{
		// Weight is not clamped, so values outside 0..1 extrapolate past v1 or v2.
		return v1 + (v2 - v1) * weight;
	}
	public static float Remap(float v, float oldMin, float oldMax, float newMin, float newMax)
	{
		// When oldMin equals oldMax the float division gives infinity or NaN instead of throwing.
		return (v - oldMin) / (oldMax - oldMin) * (newMax - newMin) + newMin;
	}
	public static float RemapLimit(float v, float oldMin, float oldMax, float newMin, float newMax)
	{
		// Clamping needs newMin not above newMax, because Limit applies the upper bound before the
		// lower one; with a reversed range every result comes out as newMin.
		return Limit((v - oldMin) / (oldMax - oldMin) * (newMax - newMin) + newMin, newMin, newMax);
	}
	public static float Limit(float v1, float min, float max)
	{
		// If min is greater than max, min wins.
		return Math.Max(Math.Min(v1, max), min);
	}
	public static int Limit(int v1, int min, int max)
	{
		return Math.Max(Math.Min(v1, max), min);
	}
	public static float Limit01(float v1)
	{
		return Math.Max(Math.Min(v1, 1), 0);
	}
	//Objects manipulation functions
	public static GameObject FindGameObject(string name)
	{
		// Returns the first match in the array's order, which may be an inactive object or a
		// prefab asset rather than a scene instance.
		GameObject[] objects = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];

		foreach (GameObject go in objects)
		{
			if (go.name == name)
				return go;
		}
		return null;
	}

	public static List<GameObject> FindGameObjects(string name)
	{
		GameObject[] objects = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
		List<GameObject> listReturn = new List<GameObject>();

		foreach (GameObject go in objects)
		{
			if (go.name == name)
				listReturn.Add(go);
		}
		return listReturn;
	}

	public static List<GameObject> FindGameObjectsInPath(string path, string name)
	{
		List<GameObject> listReturn = new List<GameObject>();

		//Finding the parent gameobject from path
		GameObject pathObject = FindGameObjectFullPath(path);

		if (pathObject != null)
		{
			//Focus on this path objects only
			List<GameObject> objects = new List<GameObject>();
			// GetHierarchy collects descendants only, so the path object itself is never matched.
			GetHierarchy(ref objects, pathObject);

			//Iterate through and find the target object by name
			foreach (GameObject go in objects)
			{
				if (go.name == name)
					listReturn.Add(go);
			}
		}

		return listReturn;
	}

	public static List<GameObject> FindGameObjectsByTypeInPath(string path, string type)
	{
		List<GameObject> listReturn = new List<GameObject>();

		//Finding the parent gameobject from path
		GameObject pathObject = FindGameObjectFullPath(path);

		if (pathObject != null)
		{
			//Focus on this path objects only
			List<GameObject> objects = new List<GameObject>();
			GetHierarchy(ref objects, pathObject);

			//Iterate through and find the target objects by component type
			foreach (GameObject go in objects)
			{
				// The component is looked up by its type name as a string.
				if (go.GetComponent(type) != null)
					listReturn.Add(go);
			}
		}
		return listReturn;
	}

	/// <summary>
	/// The name argument must be a full path such as "/Root/Child", and a path string is rebuilt
	/// for every loaded object.
	/// </summary>
	public static GameObject FindGameObjectFullPath(string name)
	{
		GameObject[] objects = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];

		foreach (GameObject go in objects)
		{
			if (GetGameObjectPath(go) == name)
				return go;
		}
		return null;
	}

	public static GameObject FindChildByWildcard(GameObject parent, string wildcard)
	{
		GameObject go;
		int i = 0;
		// Searches only direct children and returns the first one, in sibling order, whose name
		// contains the substring.
		int len = parent.transform.GetChildCount();

		while (i < len)
		{
			if (parent.transform.GetChild(i).name.Contains(wildcard))
			{
				go = parent.transform.GetChild(i).gameObject;
				return go;
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// The copy keeps position, rotation and local scale but not the name or parent, and Destroy
	/// removes the old object only at the end of the frame.
	/// </summary>
	public static void ReplaceGameObject(GameObject oldObj, GameObject newObj)
	{
		//Spawn the target prefab
		GameObject spawnedObj = UnityEngine.Object.Instantiate(newObj, oldObj.transform.position, oldObj.transform.rotation) as GameObject;
		//Adjust scale
		spawnedObj.transform.localScale = oldObj.transform.localScale;
		//Remove the active object
		UnityEngine.Object.Destroy(oldObj);

	}

	/// <summary>
	/// DestroyImmediate is used because deferred Destroy is not allowed outside play mode.
	/// </summary>
	public static GameObject ReplaceGameObjectEditor(GameObject oldObj, GameObject newObj)
	{
		//Spawn the target prefab
		GameObject returnObj = UnityEngine.Object.Instantiate(newObj, oldObj.transform.position, oldObj.transform.rotation) as GameObject;
		//Adjust scale
		returnObj.transform.localScale = oldObj.transform.localScale;
		returnObj.name = oldObj.name;
		returnObj.transform.parent = oldObj.transform.parent;
		//Remove the active object
		UnityEngine.Object.DestroyImmediate(oldObj);
		return returnObj;
	}

	public static string GetGameObjectPath(GameObject obj)
	{
		// Builds the path leaf-first by prepending each ancestor, for example "/Root/Arm/Hand".
		string path = "/" + obj.name;
		while (obj.transform.parent != null)
		{
			obj = obj.transform.parent.gameObject;
			path = "/" + obj.name + path;
		}
		return path;
	}

	/// <summary>
	/// Depth-first, parent before its children; appends to the list without clearing it and leaves
	/// obj itself out.
	/// </summary>
	public static void GetHierarchy(ref List<GameObject> children, GameObject obj)
	{
		Transform trans = obj.transform;
		int numChildren = trans.GetChildCount();
		for (int i = 0; i < numChildren; i++)
		{
			GameObject go = trans.GetChild(i).gameObject;
			children.Add(go);
			GetHierarchy(ref children, go);
		}
	}

	public static void GetHierarchy(ref List<GameObject> children, GameObject obj, string type)
	{
		Transform trans = obj.transform;
		int numChildren = trans.GetChildCount();
		for (int i = 0; i < numChildren; i++)
		{
			GameObject go = trans.GetChild(i).gameObject;
			// Recursion continues below objects that lack the component, so matching grandchildren
			// are still found.
			if (go.GetComponent(type) != null)
			{
				children.Add(go);
			}
			GetHierarchy(ref children, go, type);
		}
	}

	/// <summary>
	/// Only direct children, without recursion.
	/// </summary>
	public static void GetChildren(ref List<GameObject> children, GameObject obj)
	{
		Transform trans = obj.transform;
		int numChildren = trans.GetChildCount();
		for (int i = 0; i < numChildren; i++)
		{
			GameObject go = trans.GetChild(i).gameObject;
			children.Add(go);
		}
	}

	public static AudioSource GetAudioSourceBySampleName(GameObject obj, string name)
	{
		AudioSource[] sources = obj.GetComponents<AudioSource>();
		foreach (AudioSource source in sources)
		{
			// Sources without a clip are skipped, and the first source with a matching clip name
			// wins.
			if (source.clip != null && source.clip.name == name)
				return source;
		}
		return null;
	}

	// 3D Graphic stuffs

	public static float GetHUDScale(int referenceHeight)
	{
		// Height over width: at 1600x1000 the aspect is 0.625 and adjust is 1.0, and at 1024x768
		// it is 0.75 and adjust is 0.9, so a referenceHeight of 768 on that screen yields 0.9.
		float aspect = (float)Screen.height / (float)Screen.width;
		float adjust = Limit(Remap(aspect, 0.625f, 0.75f, 1.0f, 0.9f), 0.9f, 1.0f);
		return (float)Screen.height / (float)referenceHeight * adjust;
	}

	public void BoxParticleEmit(ParticleEmitter emitter, Vector3 scale, int numParticles, float size, float energy, float centerVeloctiy)
	{
		//Preparation
		int numExistingParticle = emitter.particles.Length;
		// Rebuilds the whole particle array, keeping existing particles and appending the new ones
		// after them.
		int numTotalParticle = numExistingParticle + numParticles;
		Particle[] particleList = new Particle[numTotalParticle];

		//Put existing particles into the list
		for (int i = 0; i < numExistingParticle; i++)
		{
			particleList[i] = emitter.particles[i];
		}

		//Initialize new particles
		int randomSeed = (int)((Time.time % 100) * 9999);

		// The seed comes from Time.time modulo 100 times 9999, and each new particle increments
		// it, while the fixed offsets give each axis and the rotation a different random value
		// from the same seed.
		for (int i = numExistingParticle; i < numTotalParticle; i++)
		{
			particleList[i].position = new Vector3(mNoise.RandomNumber(randomSeed) * scale.x, mNoise.RandomNumber(randomSeed + 1234) * scale.y, mNoise.RandomNumber(randomSeed + 2345) * scale.z);
			particleList[i].size = size;
			particleList[i].energy = energy;
			// Velocity is proportional to the particle's offset from the emitter origin, so a
			// positive centerVeloctiy pushes particles outward and a negative one pulls them
			// inward.
			particleList[i].velocity = particleList[i].position * centerVeloctiy;
			particleList[i].rotation = mNoise.RandomNumber(randomSeed + 3456) * 360;
			randomSeed++;
		}

		// Assigning the array back replaces the emitter's entire particle set.
		emitter.particles = particleList;

	}

	public static Vector3 SplineDegree2(float weight, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float inverseWeight = 1 - weight;
		// Quadratic Bezier with control point p2: weight 0 gives p1, 1 gives p3, and 0.5 gives
		// 0.25 p1 + 0.5 p2 + 0.25 p3.
		Vector3 resultPoint = p1 * inverseWeight * inverseWeight + p2 * 2 * weight * inverseWeight + p3 * weight * weight;
		return resultPoint;
	}

	public static Vector3 SplineDegree3(float weight, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		float inverseWeight = 1 - weight;
		// Cubic Bezier in Bernstein form, passing through p1 at weight 0 and p4 at weight 1.
		Vector3 resultPoint = p1 * inverseWeight * inverseWeight * inverseWeight + p2 * 3 * weight * inverseWeight * inverseWeight + p3 * 3 * weight * weight * inverseWeight + p4 * weight * weight * weight;
		return resultPoint;
	}
	
	public static int CompareGameObjectByName(GameObject a, GameObject b)
	{
		// Suitable as a List.Sort comparison; string.CompareTo compares using the current culture.
		return a.name.CompareTo(b.name);
	}
	
	public static Color Desaturate(Color color, float saturation)
	{
		// Grey is the plain average of the channels; saturation 0 gives grey, 1 gives the
		// original, and alpha is kept.
		float grey=(color.r+color.g+color.b)/3;
		return Color.Lerp(new Color(grey,grey,grey,color.a),color,saturation);
	}

	public static Vector2 RotateVector2D(Vector2 vector, float angle)
	{
		// The angle is in radians and rotates counterclockwise.
		float sin = Mathf.Sin(angle);
		float cos = Mathf.Cos(angle);
		Vector2 returnVector = new Vector2();
		returnVector.x = vector.x * cos - vector.y * sin;
		returnVector.y = vector.x * sin + vector.y * cos;
		return returnVector;
	}
	
	public static SystemLanguage GetAppSystemLanguage()
	{
		// Works only on Android through the Java bridge; the language name is requested in US
		// English, for example "French", so it can match a SystemLanguage enum name.
		AndroidJavaClass clsLocale = new AndroidJavaClass("java/util/Locale");
		AndroidJavaObject objLocale = clsLocale.CallStatic<AndroidJavaObject>("getDefault");
		AndroidJavaObject objLocaleUS = clsLocale.GetStatic<AndroidJavaObject>("US");
		string displayLang = objLocale.Call<string>("getDisplayLanguage", objLocaleUS);
		SystemLanguage systemLanguage;
		try
		{
			// Enum.Parse is case-sensitive, and any name that does not match an enum member is
			// turned into Unknown by the catch.
			systemLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), displayLang);
		}
		catch
		{
			systemLanguage = SystemLanguage.Unknown;
		}
		return systemLanguage;
	}
}
