/*
 * Holds path points and a duration; pathTween builds HOTween parameters that move a 'position'
 * property linearly through the points as an open path, or returns null when there are no points.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

class MousePath {
	public List<Vector3> points{get{
			return _points;
		}}
	public float duration{get{
			return _duration;
		}
		set{
			_duration = value;
		}}
	
	private float _duration;
	private List<Vector3> _points = new List<Vector3>();
	public TweenParms pathTween()
	{
		TweenParms result = null;
		if(_points.Count>0){
			result = new TweenParms()
				.Prop("position", new PlugVector3Path(_points.ToArray(), EaseType.Linear, PathType.Linear ).ClosePath(false) )
				;
		}
		return result;
	}
}
