/*
 * Holds a car's drive values; the constructor sets four, leaving RPM at zero until assigned.
 */
using UnityEngine;

public class WheelCarProperties {
	public float engineTorque,brakeTorque,maxSpeed,engineMaxRPM,RPM;
	public WheelCarProperties (float _engineTorque,float _brakeTorque,float _maxSpeed,float _engineMaxRPM) {
		engineTorque = _engineTorque;
		brakeTorque = _brakeTorque;
		maxSpeed = _maxSpeed;
		engineMaxRPM = _engineMaxRPM;
	}
}
