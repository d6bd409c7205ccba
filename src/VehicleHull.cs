/*
 * Tilts a vehicle body forward or back as the attached vehicle's speed changes, leaning by the gap
 * between a lagging retained speed and the current speed. Attach must run before Update does
 * anything, since it supplies the vehicle and the maximum speed that scales the lean.
 */
using UnityEngine;

public class VehicleHull : MonoBehaviour
{
	[Tooltip( "How quickly the hull matches altered vehicle speed." )]
	public float SuspensionStrength = 0.3f;

	[Tooltip( "Maximum angle to nudge the vehicle forward / backward." )]
	public float MaxAngleChange = 5.0f;

	[Tooltip( "Makes forward or backward nudges more pronounced than the other. Positive values are forward." )]
	public float DirectionBias = -0.2f;

	VehicleView	_vehicle;

	float			_retainedSpeed;

	Quaternion	_originalRotation;
	Quaternion	_maxLeanBack;
	Quaternion	_maxLeanForward;

	bool			_isAttached;

	float			_maxSpeed;
	float			_speedDelta;


	void Awake()
	{
		_originalRotation = transform.localRotation;

		_maxLeanBack = Quaternion.Euler( _originalRotation.eulerAngles - new Vector3( MaxAngleChange * ( 1.0f - DirectionBias ), 0.0f, 0.0f ) );
		_maxLeanForward = Quaternion.Euler( _originalRotation.eulerAngles + new Vector3( MaxAngleChange * ( 1.0f + DirectionBias ), 0.0f, 0.0f ) );
	}

	void Update()
	{
		if( !_isAttached )
		{
			return;
		}

		// Averages the new gap with the previous one to smooth it; e.g. retained 4, current 2 and
		// old delta 0 give 1.
		_speedDelta = ( _retainedSpeed - _vehicle.CurrentSpeed + _speedDelta ) / 2.0f;

		ModifyRotation( _speedDelta / _maxSpeed );

		// Retained speed moves toward current speed by at most SuspensionStrength times max speed
		// per second.
		_retainedSpeed -= Mathf.Sign( _speedDelta ) * Mathf.Min( Mathf.Abs( _speedDelta ), SuspensionStrength * _maxSpeed ) * Time.deltaTime;
	}

	public void Attach( VehicleView vehicle )
	{
		_vehicle = vehicle;
		_maxSpeed = _vehicle.Speed;

		_isAttached = true;
	}

	void ModifyRotation( float difference )
	{
		if( difference >= 0.0f )
		{
			transform.localRotation = Quaternion.Slerp( _originalRotation, _maxLeanForward, difference );
		}
		else
		{
			transform.localRotation = Quaternion.Slerp( _originalRotation, _maxLeanBack, Mathf.Abs( difference ) );
		}
		
	}
}
