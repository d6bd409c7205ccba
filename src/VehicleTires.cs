/*
 * Spins a vehicle's wheels from the attached vehicle's current speed and steers the front wheels
 * by how fast its heading changes. Awake caches the tire transforms and can first wrap each tire
 * in a new parent placed at its render-bounds centre, so it rotates about that point. Attach must
 * be called before Update does any work.
 */
using System.Collections.Generic;
using UnityEngine;
using Fragment;

public class VehicleTires : MonoBehaviour
{
	public GameObject[]	Tires;
	public GameObject[]	FrontTires;

	public bool				WrongPivots;
	
	VehicleView			_vehicle;

	bool				_isAttached;

	Transform[]		_tires;
	Transform[]		_frontTires;
	float				_retainedRotation;

	float				_tireCircumference = 1.0f;

	// Use this for initialization
	void Awake()
	{
		if( Tires != null && Tires.Length > 0 )
		{
			// The circumference comes from the first tire's bounds height and is used for every
			// tire; with no tires it stays 1.
			_tireCircumference = Tires[ 0 ].renderer.bounds.size.y * Mathf.PI;
		}

		if( WrongPivots )
		{
			// Runs before the caches below, so they hold the new holder objects rather than the
			// original tires.
			FixWrongPivots();
		}

		List< Transform > tiresTemp = new List< Transform >();

		foreach( GameObject tire in Tires )
		{
			tiresTemp.Add( tire.transform );
		}

		_tires = tiresTemp.ToArray();

		List< Transform > frontTiresTemp = new List< Transform >();

		foreach( GameObject tire in FrontTires )
		{
			frontTiresTemp.Add( tire.transform );
		}

		_frontTires = frontTiresTemp.ToArray();
	}

	// Update is called once per frame
	void Update()
	{
		if( !_isAttached )
		{
			return;
		}

		SpinTires( _vehicle.CurrentSpeed );
		TurnTires();
	}

	void FixWrongPivots()
	{
		for( int i = 0; i < Tires.Length; ++i )
		{
			GameObject parentTemp = new GameObject();
			parentTemp.name = "Tire holder";
			parentTemp.transform.position = Tires[ i ].renderer.bounds.center;
			parentTemp.transform.parent = Tires[ i ].transform.parent;

			Tires[ i ].transform.parent = parentTemp.transform;

			Tires[ i ] = parentTemp;
		}

		for( int i = 0; i < FrontTires.Length; ++i )
		{
			GameObject parentTemp = new GameObject();
			parentTemp.name = "Front tire holder";
			parentTemp.transform.position = FrontTires[ i ].renderer.bounds.center;
			// Front tires get their holder one level higher, above their existing parent, so
			// steering turns the tire together with that parent.
			parentTemp.transform.parent = FrontTires[ i ].transform.parent.parent;

			FrontTires[ i ].transform.parent.parent = parentTemp.transform;

			FrontTires[ i ] = parentTemp;
		}
	}

	public void Attach( VehicleView vehicle )
	{
		_vehicle = vehicle;

		// To combat difference in opposing signs.
		_retainedRotation = vehicle.transform.rotation.eulerAngles.y;

		_isAttached = true;
	}

	void SpinTires( float speed )
	{
		// Degrees to turn this frame; e.g. speed 3.14, circumference 3.14 and a 0.1 s frame give
		// 36 degrees.
		float rotation = Time.deltaTime * speed / _tireCircumference * 360;

		foreach( Transform tire in _tires )
		{
			tire.Rotate( new Vector3( rotation, 0.0f, 0.0f ) );
		}
	}

	void TurnTires()
	{
		float oldRotation = _retainedRotation;
		float newRotation = _vehicle.transform.rotation.eulerAngles.y;

		// Apparent sensitivity is doubled.
		float rotation = Mathf.DeltaAngle( oldRotation, newRotation ) * 2.0f;

		rotation = Mathf.Clamp( rotation, -45.0f, 45.0f );

		foreach( Transform tire in _frontTires )
		{
			tire.localRotation = Quaternion.Euler( new Vector3( 0.0f, rotation, 0.0f ) );
		}

		// The retained heading catches up faster when the steer angle is larger, so the wheels
		// return straight once turning stops.
		_retainedRotation = Mathf.LerpAngle( _retainedRotation, newRotation, Time.deltaTime * Mathf.Abs( rotation ) );
	}
}
