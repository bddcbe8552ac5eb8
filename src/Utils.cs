/*
 * Static helpers shared across the game: a comma-separated row parser, conversions of loosely
 * typed dictionaries and lists (such as parsed JSON) into ints, bools, floats, dates, strings and
 * enums with logged fallbacks, time-span formatting, and text, sprite and texture helpers for tk2d
 * objects. Movement helpers drive LeanTween tweens, while scale, rotation, shake and SimpleMoveGUI
 * go through EZAnimation's Animate* classes and EZAnimator. MoveIn and MoveOut read a
 * UILocationInfo component and turn its stored position into world coordinates with
 * GetBakedPosition against the HUD camera. They then either snap the object there or hand a
 * parent-relative point to MoveTo. The class keeps no state of its own, and the gravity helpers
 * write StageController.gravityForce and Physics.gravity together.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class Utils
{

	/// <summary>
	/// Splits one CSV row on commas and rejoins pieces that sit inside double quotes, so a quoted
	/// field may contain commas; the surrounding quotes are removed. Trace for a,"b,c",d: the
	/// pieces are a | "b | c" | d, where "b opens a quoted field holding b and c" closes it as b,c,
	/// giving the fields a, b,c and d. The result always has 250 slots, those after the last parsed
	/// field stay null, and a row with more than 250 fields fails on the write past the end of the
	/// array.
	/// </summary>
	public static string[] ParseRow(string input)
	{
		string[] _fields = new string[250];
		string[] _parts = input.Split(',');
		// True while a quoted field has been opened but its closing piece has not been seen yet;
		// no field is stored until it goes back to false.
		bool _inQuotes = false;
		string _current = string.Empty;
		int _count = 0;
		for (int i = 0; i < _parts.Length; i++)
		{
			if (!_inQuotes)
			{
				// An empty piece, from two adjacent commas or a trailing comma, becomes an empty
				// field, so "a," gives the two fields a and the empty string.
				if (_parts[i].Equals(string.Empty))
				{
					_current = string.Empty;
				}
				else if (_parts[i].Substring(0, 1).Equals("\""))
				{
					// A piece that starts and ends with a quote is a complete quoted field. A lone
					// "\"" piece of length 1 opens a quoted field instead.
					if (_parts[i].Length > 1 && _parts[i].Substring(_parts[i].Length - 1, 1) == "\"")
					{
						// Strips the first and last quote; a piece made of exactly two quotes
						// yields an empty field.
						_current = _parts[i].Substring(1, _parts[i].Length - 2);
					}
					else
					{
						_inQuotes = true;
						_current = _parts[i].Substring(1);
					}
				}
				else
				{
					_current = _parts[i];
				}
			}
			else if (!_parts[i].Equals(string.Empty))
			{
				// Inside a quoted field, a piece ending in a quote closes it; the comma removed by
				// Split is put back before each joined piece.
				if (_parts[i].Substring(_parts[i].Length - 1, 1) == "\"")
				{
					_inQuotes = false;
					_current = _current + "," + _parts[i].Substring(0, _parts[i].Length - 1);
				}
				else
				{
					_current = _current + "," + _parts[i];
				}
			}

			// Stores a field only once it is complete, so all pieces of a quoted field give one
			// entry and _count counts fields, not pieces.
			if (!_inQuotes)
			{
				_fields[_count] = _current;
				_count++;
			}
		}
		return _fields;
	}

	/// <summary>
	/// Returns the boxed enum member whose name matches value1, or null when no member has that
	/// name. Enum.IsDefined with a string compares names case-sensitively, so a lower-case spelling
	/// of a member name does not match, and a numeric string such as "1" also gives null.
	/// </summary>
	public static object GetEnum (Type enumType, string value1)
    {
        return Enum.IsDefined(enumType, value1) ? Enum.Parse(enumType, value1) : null;
    }

    /// <summary>
    /// Converts obj to T in up to three ways: a direct cast when obj already is a T, Enum.Parse on
    /// its text for enum types, and Convert.ChangeType otherwise. On any exception it logs the
    /// error and returns false with converted left at default(T). For example the string "42" with
    /// T int goes through ChangeType and gives 42, while "abc" throws inside the try and returns
    /// false with 0.
    /// </summary>
    public static bool TryConvert<T>(object obj, out T converted)
    {
        if (obj is T)
        {
            converted = (T)obj;
            return true;
        }

        // Assigned before the try so the out parameter has a value even when the conversion
        // throws.
        converted = default(T);
        try
        {
            if ( typeof(T).IsEnum)
            {
                converted = (T)Enum.Parse(typeof(T), obj.ToString());
            }
            else
            {
                converted = (T)System.Convert.ChangeType(obj, typeof(T));
            }
        }
        catch (Exception e)
        {
            Debug.LogError("ChangeType failed: " + e.ToString() + ": convert " + (obj != null ? obj.ToString() : "null") + " to " + typeof(T).ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds a typed dictionary from a string-keyed object dictionary by running TryConvert on
    /// every key and value. An entry whose key or value fails is logged and left out instead of
    /// stopping the loop, so the result can hold fewer entries than the input. Two source keys that
    /// convert to the same TKey, such as "1" and "01" for int, make Add throw.
    /// </summary>
    public static Dictionary<TKey, TValue> ConvertJSONDict<TKey,TValue>(Dictionary<string, object> jsonDict)
    {
        Dictionary<TKey, TValue> convertedDict = new Dictionary<TKey, TValue>();
        foreach (KeyValuePair<string, object> kv in jsonDict)
        {
            TKey key;
            TValue value;
            if (!TryConvert<TKey>(kv.Key, out key) || !TryConvert<TValue>(kv.Value, out value))
            {
                // TryConvert has already logged the exception; this line adds which entry was
                // dropped.
                Debug.LogError("ConvertJSONDict failed at entry: [" + kv.Key + ": " + kv.Value + "]");
                continue;
            }
            convertedDict.Add(key, value);
        }
        return convertedDict;
    }

    /// <summary>
    /// Reads an int, falling back to defaultVal only when the dictionary is null, the key is
    /// missing or the stored value is null. A present value that does not parse, such as "abc" or
    /// "2.5", yields 0 and not defaultVal, because int.TryParse writes 0 to its out argument when
    /// it fails. A call with only a key and a dictionary binds to the two-parameter overload
    /// further down, not to this one.
    /// </summary>
    public static int GetIntFromDict(string iKey, Dictionary<string, object> iDictionary, int defaultVal=0) {
		if (iDictionary == null) {
			Debug.LogError("Dictionary data is null for " + iKey);
		}
		int _anser = defaultVal;
		// A null dictionary also falls through to the else branch, so it is logged twice: once as
		// an error above and once as a missing key.
		if (iDictionary != null && iDictionary.ContainsKey(iKey)) {
			if(iDictionary[iKey] != null)
				int.TryParse(iDictionary[iKey] + string.Empty, out _anser);
		} else {
			Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);
		}
		return _anser;
	}
	
	/// <summary>
	/// Keeps StageController.gravityForce and Physics.gravity in step; gravity is a downward
	/// magnitude, so 9.8 gives Physics.gravity of (0, -9.8, 0).
	/// </summary>
	public static void SetGravity (float gravity)
	{
		StageController.gravityForce = gravity;
		Physics.gravity = new Vector3 (0, -gravity, 0);
	}
	
	/// <summary>
	/// Restores the magnitude 49 and applies it as (0, -49, 0) through the same pair of writes as
	/// SetGravity.
	/// </summary>
	public static void ResetGavity ()
	{
		StageController.gravityForce = 49f;
		Physics.gravity = new Vector3 (0, -StageController.gravityForce, 0);
	}

	/// <summary>
	/// Restarts a fade by removing any FadeScript already on the object and adding a fresh one that
	/// fades to iOpacity over iDuration. Destroy only takes effect at the end of the frame, so for
	/// the rest of this frame the object holds both the old and the new component. A null object is
	/// ignored.
	/// </summary>
	public static void FadeTo(GameObject iGameObject, float iOpacity, float iDuration) {
		if (iGameObject == null) {
			return;
		} else {
			FadeScript fadeScript = (FadeScript)iGameObject.GetComponent<FadeScript>();
			if (fadeScript != null) {
				UnityEngine.Object.Destroy(fadeScript);
			}
			fadeScript = (FadeScript)iGameObject.AddComponent<FadeScript>();
			fadeScript.FadeObject(iOpacity, iDuration);
		}
	}
	
	/// <summary>
	/// Same restart as FadeTo, but the new FadeScript receives in, stay and out durations as well
	/// as the target opacity.
	/// </summary>
	public static void FadeObject(GameObject iGameObject, float iOpacity, float iInDuration, float iStayDuration, float iOutDuration) {
		if (iGameObject == null) {
			return;
		} else {
			FadeScript fadeScript = (FadeScript)iGameObject.GetComponent<FadeScript>();
			if (fadeScript != null) {
				UnityEngine.Object.Destroy(fadeScript);
			}
			fadeScript = (FadeScript)iGameObject.AddComponent<FadeScript>();
			fadeScript.FadeObject(iOpacity, iInDuration, iStayDuration, iOutDuration);
		}
	}

	public static void MoveTo (GameObject iGameObject, Vector3 iPosition, float iDuration) {
		MoveTo(iGameObject, iPosition, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void MoveTo (GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay) {
		MoveTo(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	/// <summary>
	/// Takes the easing before the duration; MoveIn and MoveOut call this form with a
	/// UILocationInfo's animation type, duration and delay.
	/// </summary>
	public static void MoveTo (GameObject iGameObject, Vector3 iPosition, EZAnimation.EASING_TYPE iEasing, float iDuration, float iDelay = 0) {
		MoveTo(iGameObject, iPosition, iDuration, iDelay, iEasing, null, null);
	}
	
	/// <summary>
	/// Tweens the object's local position to iPosition with LeanTween after cancelling every
	/// LeanTween tween already on the object, scale tweens from Pulsate included. Spring maps to
	/// LeanTween's easeSpring and every other EASING_TYPE plays linearly. The delay is set on the
	/// returned tween, so the move starts iDelay seconds later.
	/// </summary>
	public static void MoveTo (GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel = null, EZAnimation.CompletionDelegate iEndDel = null) {
		LeanTween.cancel(iGameObject);
		var _tween = LeanTween.moveLocal(iGameObject,iPosition,iDuration);
		_tween.tweenType = iEasing != EZAnimation.EASING_TYPE.Spring ? LeanTweenType.linear : LeanTweenType.easeSpring;
		_tween.delay = iDelay;
	}
	
	public static void MoveBy (GameObject iGameObject, Vector3 iPosition, float iDuration) {
		MoveBy(iGameObject, iPosition, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void MoveBy (GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay) {
		MoveBy(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	/// <summary>
	/// The target is the current local position plus iPosition, read before the cancel, so calling
	/// it while an earlier move is still running offsets from the mid-flight position; from (1,0,0)
	/// with iPosition (0,2,0) the tween ends at (1,2,0). Easing, cancelling and delay follow the
	/// same rules as MoveTo.
	/// </summary>
	public static void MoveBy (GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel) {
		Vector3 _pos = iGameObject.transform.localPosition + iPosition;
		LeanTween.cancel(iGameObject);
		var _tween = LeanTween.moveLocal(iGameObject,_pos,iDuration);
		_tween.tweenType = iEasing != EZAnimation.EASING_TYPE.Spring ? LeanTweenType.linear : LeanTweenType.easeSpring;
		_tween.delay = iDelay;
	}
	
	public static void Move (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration){
		Move(iGameObject, iBegin, iDestination, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Move (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay){
		Move(iGameObject, iBegin, iDestination, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Move (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing){
		Move(iGameObject, iBegin, iDestination, iDuration, iDelay, iEasing, null, null);
	}
	
	/// <summary>
	/// Snaps localPosition to iBegin first, then tweens with LeanTween.move, which animates world
	/// position, so iBegin is read in the parent's space and iDestination in world space; the two
	/// agree when there is no parent or the parent has no offset, rotation or scale. All earlier
	/// LeanTween tweens on the object are cancelled before the new one starts.
	/// </summary>
	public static void Move (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel){
		iGameObject.transform.localPosition = iBegin;
		LeanTween.cancel(iGameObject);
		var _tween = LeanTween.move(iGameObject,iDestination,iDuration);
		_tween.tweenType = iEasing != EZAnimation.EASING_TYPE.Spring ? LeanTweenType.linear : LeanTweenType.easeSpring;
		_tween.delay = iDelay;
    }
	
	public static void SimpleMoveGUI (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration) {
		SimpleMoveGUI(iGameObject, iBegin, iDestination, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	/// <summary>
	/// Runs the move through EZAnimation instead of LeanTween: EZAnimator is told to stop the
	/// object's animations first, then AnimatePosition plays from iBegin to iDestination with the
	/// interpolator for iEasing, and the start and end delegates are passed on.
	/// </summary>
	public static void SimpleMoveGUI (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel) {
		StopAnimation(iGameObject);
		AnimatePosition.Do (iGameObject, EZAnimation.ANIM_MODE.FromTo, iBegin, iDestination, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
	}
	
	/// <summary>
	/// Moves the object to the on-screen in-position described by its UILocationInfo. A null object
	/// only logs a warning and an object without UILocationInfo logs an error, both without moving.
	/// With animDuration 0 the object jumps there at once; otherwise the target is made relative to
	/// the parent and tweened with MoveTo using the component's InAnimationType, animDuration and
	/// delay.
	/// </summary>
	public static void MoveIn(GameObject iGameObject, Vector3 iAnchor)
	{
		if(iGameObject == null)
		{
			Debug.LogWarning("GameObject is null in Utils.Move()");
			return;
		}
		
		UILocationInfo uiLocationInfo = iGameObject.GetComponent<UILocationInfo>();
		if(uiLocationInfo == null)
		{
			Debug.LogError(iGameObject.name+" doesn't have UILocationInfo");
			return;
		}

        Vector3 _bakedPosition = GetBakedPosition(iGameObject, true);

		if(uiLocationInfo.animDuration == 0f)
		{
			Vector3 _pos = iGameObject.transform.position;
			// Keeps the current world depth, so only x and y jump.
			_bakedPosition.z = _pos.z;
            iGameObject.transform.position = _bakedPosition;
		}
		else
		{
			if(uiLocationInfo != null){
                Vector3 _posInParent = _bakedPosition;
                if (iGameObject.transform.parent != null)
                {
                    // Subtracting the parent's world position gives the local offset MoveTo
                    // expects, which matches localPosition when the parent is neither rotated nor
                    // scaled; baked (3,2) with the parent at (1,1) gives local (2,1). The local z
                    // is kept so the tween does not change depth.
                    _posInParent = (_bakedPosition - iGameObject.transform.parent.transform.position);
                    _posInParent.z = iGameObject.transform.localPosition.z;
                }

                MoveTo(iGameObject, _posInParent, uiLocationInfo.InAnimationType, uiLocationInfo.animDuration, uiLocationInfo.delay);
            }	
		}	
	}
	
	/// <summary>
	/// Forwards to the two-argument overload, which computes the target it tweens to from the
	/// object's UILocationInfo.
	/// </summary>
	public static void MoveIn(GameObject iGameObject)
	{
		Vector3 _position = GetBakedPosition(iGameObject, true);
		
		MoveIn(iGameObject,_position);
	}
	
	/// <summary>
	/// Mirror of MoveIn that targets the baked out-position (Pos_OUT or Pos_OUT_IPAD), with the
	/// same null checks, snap when the duration is 0 and parent-relative conversion. It tweens with
	/// the component's InAnimationType, animDuration and delay as well.
	/// </summary>
	public static void MoveOut(GameObject iGameObject)
	{
		if(iGameObject == null)
		{
			Debug.LogWarning("GameObject is null in Utils.Move()");
			return;
		}
		
		UILocationInfo uiLocationInfo = iGameObject.GetComponent<UILocationInfo>();
		if(uiLocationInfo == null)
		{
			Debug.LogError(iGameObject.name+" doesn't have UILocationInfo");
			return;
		}

        Vector3 _bakedPosition = GetBakedPosition(iGameObject, false);

		if(uiLocationInfo.animDuration == 0f)
		{
			Vector3 _pos = iGameObject.transform.position;
			_bakedPosition.z = _pos.z;
			iGameObject.transform.position = _bakedPosition;
		}
		else
		{
			if(uiLocationInfo != null){
				Vector3 _posInParent = _bakedPosition;
                if (iGameObject.transform.parent != null)
                {
                    _posInParent = (_bakedPosition - iGameObject.transform.parent.transform.position);
                    _posInParent.z = iGameObject.transform.localPosition.z;
                }
				MoveTo(iGameObject, _posInParent, uiLocationInfo.InAnimationType, uiLocationInfo.animDuration, uiLocationInfo.delay);
	        }	
        }	
    }

    /// <summary>
    /// Shorthand that keeps the minimum aspect ratio adjustment in effect.
    /// </summary>
    public static Vector3 GetBakedPosition(GameObject iGameObject, bool isIn)
    {
        return Utils.GetBakedPosition(iGameObject, isIn, false);
    }

    /// <summary>
    /// Turns the position stored in UILocationInfo into a world position on the HUD camera. The
    /// stored x is multiplied by the camera's half-width and y by its half-height; objects on layer
    /// 8 are then offset by the camera position, while others stay relative to the world origin. If
    /// the object has a collider, the point is shifted so the collider's anchor point, not the
    /// transform, lands on it. Objects without UILocationInfo get Vector3.zero.
    /// </summary>
    public static Vector3 GetBakedPosition(GameObject iGameObject, bool isIn, bool iIgoreMinAspectRatio)
    {
        UILocationInfo uiLocationInfo = iGameObject.GetComponent<UILocationInfo>();
        if (uiLocationInfo == null )
        {
            return Vector3.zero;
        }

		Camera _targetCamera = null;
		// Prefers the camera held by the HUD singleton; without it the camera is looked up by
		// object name, and that object has to exist for GetComponent to be reached.
		if (Singleton<HUD>.instance != null)
		{
			_targetCamera = Singleton<HUD>.instance.hudCamera;
		}
		else
		{
			_targetCamera = GameObject.Find("0HUDCamera").GetComponent<Camera>();
			Debug.Log("camera : " + _targetCamera);
		}

		// For an orthographic camera orthographicSize is half the visible height in world units,
		// so height and width here are half-extents; size 5 and aspect 1.5 give height 5 and width
		// 7.5.
		float height = _targetCamera.orthographicSize;
		float aspect = _targetCamera.aspect;
		float width = height * _targetCamera.aspect;
		
		// On iPad the half-height is fixed to 480/72 while the width still comes from the camera.
		// Elsewhere, screens with an aspect below 1.43 get a reduced height unless
		// iIgoreMinAspectRatio is set: size 5 at aspect 1.333 gives 5 times 1.333 / 1.43, about
		// 4.66.
		if (GameModel.IsIPad())
		{
			height = 480f/72f;
		}
		else
		{
			if (!iIgoreMinAspectRatio && aspect < 1.43f)
			{
				height = _targetCamera.orthographicSize*aspect/1.43f;
			}
		}
		
        Vector3 _p = Vector3.zero;
        if (isIn)
        {
            if (GameModel.IsIPad())
            {
                _p = uiLocationInfo.Pos_IN_IPAD;
            }
            else
            {
                _p = uiLocationInfo.Pos_IN;
            }
        }
        else
        {
            if (GameModel.IsIPad())
            {
                _p = uiLocationInfo.Pos_OUT_IPAD;
            }
            else
            {
                _p = uiLocationInfo.Pos_OUT;
            }
        }

        _p.x = _p.x * width;
        _p.y = _p.y * height;

        // Layer 8 positions follow the camera; on other layers the scaled values are used as world
        // coordinates directly.
        if (iGameObject.layer == 8)
        {
        	_p.x = _p.x + _targetCamera.transform.position.x;
			_p.y = _p.y + _targetCamera.transform.position.y;
        }
        
        // Depth starts from the object's current world z; the collider step below can still shift
        // it by the z of the collider's centre offset.
        _p.z = iGameObject.transform.position.z;

        Collider myCollider = uiLocationInfo.gameObject.GetComponent<Collider>();
        if (myCollider != null)
        {
            // Removes the offset between the collider's centre and the transform, so that without
            // an anchor shift the collider's centre lands on the computed point.
            _p -= (myCollider.bounds.center - myCollider.transform.position);
            
            //Anchor points
            if (uiLocationInfo.anchor == UILocationInfo.Anchor.TopLeft)
            {
                // Each anchor moves the centre by the collider's half-size away from the named
                // side, so that corner or edge sits on the point: TopLeft with extents (1, 0.5)
                // adds 1 to x and subtracts 0.5 from y, putting the collider's top-left corner
                // there. Any other anchor value leaves the centre on the point.
                _p.x += myCollider.bounds.extents.x;
                _p.y -= myCollider.bounds.extents.y;
            }
            else if (uiLocationInfo.anchor == UILocationInfo.Anchor.TopRight)
            {
                _p.x -= myCollider.bounds.extents.x;
                _p.y -= myCollider.bounds.extents.y;
            }
            else if (uiLocationInfo.anchor == UILocationInfo.Anchor.BottomLeft)
            {
                _p.x += myCollider.bounds.extents.x;
                _p.y += myCollider.bounds.extents.y;
            }
            else if (uiLocationInfo.anchor == UILocationInfo.Anchor.BottomRight)
            {
                _p.x -= myCollider.bounds.extents.x;
                _p.y += myCollider.bounds.extents.y;
            }
            else if (uiLocationInfo.anchor == UILocationInfo.Anchor.TopCenter)
            {
                _p.y -= myCollider.bounds.extents.y;
            }
            else if (uiLocationInfo.anchor == UILocationInfo.Anchor.CenterLeft)
            {
                _p.x += myCollider.bounds.extents.x;
            }
            else if (uiLocationInfo.anchor == UILocationInfo.Anchor.CenterRight)
            {
                _p.x -= myCollider.bounds.extents.x;
            }
            else if (uiLocationInfo.anchor == UILocationInfo.Anchor.BottomCenter)
            {
                _p.y += myCollider.bounds.extents.y;
            }
        }

        return _p;
    }

	public static void ScaleTo (GameObject iGameObject, Vector3 iScale, float iDuration)
	{
		ScaleTo(iGameObject, iScale, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}

	public static void ScaleTo (GameObject iGameObject, Vector3 iScale, float iDuration, EZAnimation.EASING_TYPE iEasingType)
	{
		ScaleTo(iGameObject, iScale, iDuration, 0, iEasingType, null, null);
	}
	
	public static void ScaleTo (GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay)
	{
		ScaleTo(iGameObject, iScale, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	/// <summary>
	/// Scales through EZAnimation's AnimateScale in To mode toward iScale with the interpolator for
	/// iEasing; unlike SimpleMoveGUI it does not call StopAnimation first.
	/// </summary>
	public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel) {
		AnimateScale.Do (iGameObject, EZAnimation.ANIM_MODE.To, iScale, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
	}
	
	public static void ScaleBy (GameObject iGameObject, Vector3 iScale, float iDuration)
	{
		ScaleBy(iGameObject, iScale, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void ScaleBy (GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay)
	{
		ScaleBy(iGameObject, iScale, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	/// <summary>
	/// Same as ScaleTo but passes iScale to AnimateScale in By mode.
	/// </summary>
	public static void ScaleBy (GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel) {
		AnimateScale.Do (iGameObject, EZAnimation.ANIM_MODE.By, iScale, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
	}
	
	public static void Scale (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration)
	{
		Scale(iGameObject, iBegin, iDestination, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);

	}
	
	public static void Scale (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay)
	{
		Scale(iGameObject, iBegin, iDestination, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
		
	}
	
	/// <summary>
	/// Plays AnimateScale in FromTo mode from iBegin to iDestination.
	/// </summary>
	public static void Scale (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel) {
		AnimateScale.Do (iGameObject, EZAnimation.ANIM_MODE.FromTo, iBegin, iDestination, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
	}
	
	/// <summary>
	/// Scales up to scaleUp, then in the completion callback scales back to scaleNormal, so one
	/// pulse takes twice scaleTime. The cancel first removes every LeanTween tween on the object,
	/// including moves started by MoveTo, MoveBy and Move.
	/// </summary>
	public static void Pulsate(GameObject gameObject, Vector3 scaleUp, Vector3 scaleNormal, float scaleTime)
	{
        LeanTween.cancel(gameObject);
        LeanTween.scale(gameObject, scaleUp, scaleTime).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, scaleNormal, scaleTime);
        });
	}
	
	public static void RotateTo (GameObject iGameObject, Vector3 iPosition, float iDuration)
	{
		RotateTo(iGameObject, iPosition, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void RotateTo (GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay)
	{
		RotateTo(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	/// <summary>
	/// Rotation counterpart of ScaleTo: AnimateRotation in To mode with iPosition as the target
	/// value.
	/// </summary>
	public static void RotateTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel = null, EZAnimation.CompletionDelegate iEndDel = null) {
		AnimateRotation.Do (iGameObject, EZAnimation.ANIM_MODE.To, iPosition, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
	}
	
	public static void RotateBy (GameObject iGameObject, Vector3 iPosition, float iDuration)
	{
		RotateBy(iGameObject, iPosition, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void RotateBy (GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay)
	{
		RotateBy(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	/// <summary>
	/// Passes iPosition to AnimateRotation in By mode.
	/// </summary>
	public static void RotateBy(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel) {
		AnimateRotation.Do (iGameObject, EZAnimation.ANIM_MODE.By, iPosition, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
	}
	
	public static void Rotate (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration)
	{
		Rotate(iGameObject, iBegin, iDestination, iDuration, 0, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Rotate (GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay)
	{
		Rotate(iGameObject, iBegin, iDestination, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
		
	}
	
	/// <summary>
	/// Plays AnimateRotation in FromTo mode from iBegin to iDestination.
	/// </summary>
	public static void Rotate(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel) {
		AnimateRotation.Do (iGameObject, EZAnimation.ANIM_MODE.FromTo, iBegin, iDestination, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
	}
	
	public static void StopAnimation(GameObject iGameObject) {
		StopAnimation (iGameObject, false);
	}
	
	/// <summary>
	/// Hands the object and iEnd to EZAnimator's Stop; the one-argument overload passes false.
	/// </summary>
	public static void StopAnimation(GameObject iGameObject, bool iEnd) {
		EZAnimator.instance.Stop(iGameObject, iEnd);
	}
	
	/// <summary>
	/// Reads a bool with bool.TryParse, which accepts "true" and "false" in any letter case but not
	/// "1" or "yes"; those, a null value and a missing key all give false. As with the int getters,
	/// a null dictionary is logged both as an error and as a missing key.
	/// </summary>
	public static bool GetBoolFromDict(string iKey, Dictionary<string, object> iDictionary) {
		if (iDictionary == null) {
			Debug.LogError("Dictionary data is null for " + iKey);
		}
		bool _result = false;
		if (iDictionary != null && iDictionary.ContainsKey(iKey)) {
			bool.TryParse(iDictionary[iKey] + string.Empty, out _result);
		} else {
			Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);
		}
		
		return _result;
	}
	
	/// <summary>
	/// Behaves like the defaulting overload with a default of 0, except that a null stored value is
	/// not checked: it becomes the empty string, fails to parse and gives 0 either way.
	/// </summary>
	public static int GetIntFromDict(string iKey, Dictionary<string, object> iDictionary) {
		if (iDictionary == null) {
			Debug.LogError("Dictionary data is null for " + iKey);
		}
		int _anser = 0;
		if (iDictionary != null && iDictionary.ContainsKey(iKey)) {
			int.TryParse(iDictionary[iKey] + string.Empty, out _anser);
		} else {
			Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);
		}
		
		return _anser;
	}
	
	/// <summary>
	/// Copies every key and parses each value with int.TryParse; a value that does not parse, or is
	/// null, is stored as 0 instead of being dropped, so the result has as many keys as the input.
	/// </summary>
	public static Dictionary<string,int> ConvertToIntDictionary(Dictionary<string, object> iDictionary) {
		Dictionary<string, int> _result = new Dictionary<string, int>();
		foreach(string _key in iDictionary.Keys) {
			int _integer = 0;
			int.TryParse(iDictionary[_key] + string.Empty, out _integer);
			_result[_key] = _integer;
		}
		return _result;
	}
	
	/// <summary>
	/// Same copy for bools: anything other than a case-insensitive "true" or "false" is stored as
	/// false.
	/// </summary>
	public static Dictionary<string,bool> ConvertToBoolDictionary(Dictionary<string, object> iDictionary) {
		Dictionary<string, bool> _result = new Dictionary<string, bool>();
		foreach(string _key in iDictionary.Keys) {
			bool _b = false;
			bool.TryParse(iDictionary[_key] + string.Empty, out _b);
			_result[_key] = _b;
		}
		return _result;
	}
	
	/// <summary>
	/// Dates that do not parse become DateTime.MinValue; parsing follows the current culture's date
	/// formats.
	/// </summary>
	public static Dictionary<string,DateTime> ConvertToTimeDictionary(Dictionary<string, object> iDictionary) {
		Dictionary<string, DateTime> _result = new Dictionary<string, DateTime>();
		foreach(string _key in iDictionary.Keys) {
			DateTime _time = DateTime.MinValue;
			DateTime.TryParse(iDictionary[_key] + string.Empty, out _time);
			_result[_key] = _time;
		}
		return _result;
	}
	
	/// <summary>
	/// Keeps order and length; each unparsable or null element becomes 0.
	/// </summary>
	public static List<int> ConvertToIntList(List<object> iList) {
		List<int> _result = new List<int>();
		
		for(int i=0;i<iList.Count;i++){
			int _integer = 0;
			int.TryParse(iList[i] + string.Empty, out _integer);
			_result.Add(_integer);
		}
		return _result;
	}
	
	/// <summary>
	/// Keeps order and length; each element that is not "true" or "false" in some letter case
	/// becomes false.
	/// </summary>
	public static List<bool> ConvertToBoolList(List<object> iList) {
		List<bool> _result = new List<bool>();
		for(int i=0;i<iList.Count;i++){
			bool _b = false;
			bool.TryParse(iList[i] + string.Empty, out _b);
			_result.Add(_b);
		}
		return _result;
	}
	
	/// <summary>
	/// Reads a float via float.TryParse; a missing key, null dictionary or unparsable text gives 0,
	/// and the decimal separator accepted is the current culture's.
	/// </summary>
	public static float GetFloatFromDict(string iKey, Dictionary<string, object> iDictionary) {
		if (iDictionary == null) {
			Debug.LogError("Dictionary data is null for " + iKey);
		}
		
		float _result = 0;
		if (iDictionary != null && iDictionary.ContainsKey(iKey)) {
			float.TryParse(iDictionary[iKey] + string.Empty, out _result);
		} else {
			Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);
		}
		
		return _result;
	}
	
	/// <summary>
	/// Reads a date the same way, returning DateTime.MinValue for a missing key, null dictionary or
	/// text that does not parse.
	/// </summary>
	public static DateTime GetDateTimeFromDict(string iKey, Dictionary<string, object> iDictionary) {
		if (iDictionary == null) {
			Debug.LogError("Dictionary data is null for " + iKey);
		}
		DateTime _result = DateTime.MinValue;
		if (iDictionary != null && iDictionary.ContainsKey(iKey)) {
			DateTime.TryParse(iDictionary[iKey] + string.Empty, out _result);
		} else {
			Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);
		}
		
		return _result;
	}
	
	/// <summary>
	/// Returns the value's text, where a null value gives the empty string because null +
	/// string.Empty is "", and a missing key gives "" too. iShowWarning only silences the
	/// missing-key warning; a null dictionary is still logged as an error.
	/// </summary>
	public static string GetStringFromDict(string iKey, Dictionary<string, object> iDictionary, bool iShowWarning) {
		if (iDictionary == null) {
			Debug.LogError("Dictionary data is null for " + iKey);
		}
		string _s = string.Empty;
		if (iDictionary != null && iDictionary.ContainsKey(iKey)) {
			_s = iDictionary[iKey]+string.Empty;
		} else {
			if(iShowWarning){
				Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);
			}
		}
		
		return _s;
	}
	
	/// <summary>
	/// Same lookup as the three-argument overload with the missing-key warning always on.
	/// </summary>
	public static string GetStringFromDict(string iKey, Dictionary<string, object> iDictionary) {
		if (iDictionary == null) {
			Debug.LogError("Dictionary data is null for " + iKey);
		}
		string _s = string.Empty;
		if (iDictionary != null && iDictionary.ContainsKey(iKey)) {
			_s = iDictionary[iKey]+string.Empty;
		} else {
			Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);
		}
		return _s;
	}
	
	/// <summary>
	/// Formats as hours:minutes:seconds with two digits each, adding a day count when at least one
	/// whole day is present: 1 day 2 h 3 min 4 s gives "1d 02:03:04", and 2 h 3 min 4 s gives
	/// "02:03:04".
	/// </summary>
	public static string ShowTimeSpan(TimeSpan iTimeSpan) {
		if(iTimeSpan.Days > 0) {
			return string.Format("{0}d {1:00}:{2:00}:{3:00}", iTimeSpan.Days, iTimeSpan.Hours,iTimeSpan.Minutes,iTimeSpan.Seconds);
		} else {
			return string.Format("{0:00}:{1:00}:{2:00}",iTimeSpan.Hours,iTimeSpan.Minutes,iTimeSpan.Seconds);
		}
		
	}
	
	/// <summary>
	/// Folds days into the hour count by truncating TotalHours: 1 day 2 h 3 min 4 s gives
	/// "26:03:04", and 100 hours or more print three digits.
	/// </summary>
	public static string ShowTimeSpanHoursMinutesSeconds(TimeSpan iTimeSpan) {
		return string.Format("{0:00}:{1:00}:{2:00}",(int)iTimeSpan.TotalHours,iTimeSpan.Minutes,iTimeSpan.Seconds);
	}
	
	/// <summary>
	/// Like the previous one without seconds; 1 h 30 min 59 s gives "01:30", since seconds are
	/// dropped, not rounded.
	/// </summary>
	public static string ShowTimeSpanHoursMinutes(TimeSpan iTimeSpan) {
		return string.Format("{0:00}:{1:00}",(int)iTimeSpan.TotalHours,iTimeSpan.Minutes);
	}
	
    /// <summary>
    /// Reads the span as a time of day from its Hours component, ignoring days, and prints a
    /// 12-hour clock with an am or pm suffix. Hour 12 stays 12 and is pm ("12:05pm"), 13 becomes
    /// "01:05pm", and hour 0 prints as "00:05am".
    /// </summary>
    public static string ShowTimeSpanHoursMinutesAMPM(TimeSpan iTimeSpan)
    {
        bool _isPM = false;
        int _intHour = (int)iTimeSpan.Hours;

        if (_intHour >= 12){
            _isPM = true;
        }
        if (_intHour >= 13){
            _intHour = _intHour - 12;
        }

        string _return = string.Format("{0:00}:{1:00}", _intHour, iTimeSpan.Minutes);
        if (_isPM) {
            _return += "pm";
        } else {
            _return += "am";
        }
        return _return;
    }

	/// <summary>
	/// Extension that replaces only the first occurrence of iBracketString: "Hi {n}, {n}" with
	/// "{n}" and "Bo" gives "Hi Bo, {n}". The string comes back unchanged when any argument is null
	/// or the text is not found. An empty iBracketString matches at index 0, so iReplaceBy is put
	/// in front.
	/// </summary>
	public static string ReplaceStringInString(this string iOriginalString, string iBracketString, string iReplaceBy) {

        if (iOriginalString != null && iBracketString != null && iReplaceBy != null)
        {

            string _newString = string.Empty;

            int _leftPosition = iOriginalString.IndexOf(iBracketString);
            // First index after the match; it is only used once the check below has confirmed a
            // match was found.
            int _rightPosition = _leftPosition + iBracketString.Length;

            if (_leftPosition < 0)
            {
                return iOriginalString;
            }
            string _firstSection = iOriginalString.Substring(0, _leftPosition);
            string _secondSection = iOriginalString.Substring(_rightPosition);

            _newString = _firstSection + iReplaceBy + _secondSection;

            return _newString;
        }
        return iOriginalString;
	}
	
	/// <summary>
	/// Starts a rotation shake through EZAnimation's ShakeRotation without start or end callbacks.
	/// </summary>
	public static void Shake(GameObject iGameObject, Vector3 iMagnitude, float iOscillation, float iDuration, float iDelay) {
		ShakeRotation.Do (iGameObject, iMagnitude, iOscillation, iDuration, iDelay, null, null );
	}

    /// <summary>
    /// Looks up the sprite id for the trimmed name on the object's tk2dSprite and switches to it.
    /// An id of 0 is treated as a failed lookup and leaves the current sprite in place; null
    /// objects and objects without a tk2dSprite are ignored. The id is only written when it differs
    /// from the current one.
    /// </summary>
    public static void ChangeSprite(GameObject iGameObject, string iNewSpriteName)
    {
		if (iGameObject == null) {
			return;
		}
        tk2dSprite _sprite = (tk2dSprite)iGameObject.GetComponent<tk2dSprite>();
		if(_sprite != null)
		{
			int _id = _sprite.GetSpriteIdByName (iNewSpriteName.Trim());
		    if (_id == 0) {
				bool debugLog = false;
				if (debugLog) {
					Debug.LogWarning (iNewSpriteName + " returns ID = 0. Therefore, sprite is not set to new sprite");
				}
			} else {
				if ( _sprite.spriteId != _id) {
					_sprite.spriteId = _id;
				}
			}
		}
	}

	/// <summary>
	/// Same lookup and switch, applied directly to a tk2dSprite.
	/// </summary>
	public static void ChangeSprite(tk2dSprite iGameObject, string iNewSpriteName)
	{
		if (iGameObject == null) {
			return;
		}
		tk2dSprite _sprite = iGameObject;
		if(_sprite != null)
		{
			int _id = _sprite.GetSpriteIdByName (iNewSpriteName.Trim());
			if (_id == 0) {
				bool debugLog = false;
				if (debugLog) {
					Debug.LogWarning (iNewSpriteName + " returns ID = 0. Therefore, sprite is not set to new sprite");
				}
			} else {
				if ( _sprite.spriteId != _id) {
					_sprite.spriteId = _id;
				}
			}
		}
	}

	/// <summary>
	/// Encodes the texture as PNG and writes it to Application.dataPath followed directly by iName
	/// and ".png"; no separator is inserted, so iName needs a leading "/" to land inside that
	/// folder. FileMode.Create replaces an existing file of that name. EncodeToPNG needs a texture
	/// whose pixels are readable from script.
	/// </summary>
	public static void SaveTextureToFile(Texture2D iTexture, string iName)
	{
		byte[] png = iTexture.EncodeToPNG();
		
		FileStream fileM = new FileStream(Application.dataPath + iName + ".png", FileMode.Create);
		BinaryWriter binrayM = new BinaryWriter(fileM);
		binrayM.Write(png);
		
		//close the filestream
		binrayM.Close();
		fileM.Close();
		
		Debug.LogError(" Save TeXture ");
	}

    /// <summary>
    /// Extension returning a shuffled copy by the Fisher–Yates method: the source is read once into
    /// an array and left unchanged, and each position from the end down swaps with a random index
    /// at or before it. Random.Range with int bounds excludes the upper bound, so i + 1 lets j
    /// equal i. It draws from UnityEngine.Random, whose state decides the order.
    /// </summary>
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
    {
        T[] ts = source.ToArray();

        for (int i = ts.Length - 1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T swap = ts[i];
            ts[i] = ts[j];
            ts[j] = swap;
        }

        return ts;
    }

    /// <summary>
    /// Extension that turns the tk2dUIItem on or off and shows the state through the alpha of every
    /// tk2dSprite, tk2dSlicedSprite and tk2dTextMesh on the button and its children, inactive ones
    /// included: 1 when enabled, 0.4 when disabled. Enabling sets alpha to 1 whatever it was
    /// before, and the colour channels are kept.
    /// </summary>
    public static void SetEnableWithAlpha(this tk2dUIItem button, bool enable)
    {
        button.enabled = enable;

        tk2dSprite[] lSprites = button.GetComponentsInChildren<tk2dSprite>(true);
        if (lSprites != null)
        {
            foreach (tk2dSprite lSpr in lSprites)
            {
                Color lNewColor = lSpr.color; lNewColor.a = (enable == true) ? 1 : 0.4f;
                lSpr.color = lNewColor;
            }
        }

        tk2dSlicedSprite[] lSlicedSprites = button.GetComponentsInChildren<tk2dSlicedSprite>(true);
        if (lSlicedSprites != null)
        {
            foreach (tk2dSlicedSprite lSpr in lSlicedSprites)
            {
                Color lNewColor = lSpr.color; lNewColor.a = (enable == true) ? 1 : 0.4f;
                lSpr.color = lNewColor;
            }
        }

        tk2dTextMesh[] lLabels = button.GetComponentsInChildren<tk2dTextMesh>(true);
        if (lLabels != null)
        {
            foreach (tk2dTextMesh lLbl in lLabels)
            {
                Color lNewColor = lLbl.color; lNewColor.a = (enable == true) ? 1 : 0.4f;
                lLbl.color = lNewColor;
            }
        }
    }

    /// <summary>
    /// Sets the text and, if the estimated width of iNewString exceeds maxWidth, scales the mesh
    /// down uniformly. The new scale is maxSize times maxWidth / estimated width, minus 0.03; with
    /// maxSize 1, maxWidth 4 and width 5 it becomes 0.77. With onlyShrink the scale is only applied
    /// when below maxSize, and text that already fits keeps its current scale. A maxSize of zero or
    /// less means the current x scale.
    /// </summary>
    public static void SizeTextToMaxWidth(tk2dTextMesh iTextMesh, string iNewString, float maxWidth, bool onlyShrink = true, bool stripColorTags = false, float maxSize=0f)
    {
		float _maxSize = maxSize;
		if (_maxSize <= 0) {
			_maxSize = iTextMesh.scale.x;
		}
		float _estimatedWidth = iTextMesh.GetEstimatedMeshBoundsForString (iNewString).size.x;
		if (_estimatedWidth > maxWidth) {
			float _newScale = _maxSize * maxWidth / _estimatedWidth;
			_newScale -= 0.03f;//To strike a balance of base size among labels
			if (!onlyShrink || _newScale < _maxSize) {
				iTextMesh.scale = new Vector3 (_newScale, _newScale, _newScale);
			}
		}
		iTextMesh.text = iNewString;
	}

    /// <summary>
    /// Fits the mesh's current text, using its current x scale as the ceiling.
    /// </summary>
    public static void SizeTextToMaxWidth(tk2dTextMesh iTextMesh, float maxWidth)
    {
		SizeTextToMaxWidth(iTextMesh, iTextMesh.text, maxWidth);
	}

	/// <summary>
	/// Fits the current text with maxSize as the ceiling, shrinking only.
	/// </summary>
	public static void SizeTextToMaxWidth(tk2dTextMesh iTextMesh, float maxWidth, float maxSize)
	{
		SizeTextToMaxWidth(iTextMesh, iTextMesh.text, maxWidth, true, false, maxSize);
	}

    /// <summary>
    /// Shrinks the text mesh in 5% steps until its estimated wrapped height fits iHeight. The line
    /// count is the unwrapped width divided by the wrap width in world units (texel size times
    /// wordWrapWidth), truncated and plus one, and the height is the measured height times that
    /// count. Example: width 10, texel size 0.1 and wrap width 40 give 10 / 4 = 2.5, so 3 lines; a
    /// measured height of 0.5 makes 1.5, which keeps shrinking while above iHeight.
    /// </summary>
    public static void BoundText(tk2dTextMesh iTextMesh, float iHeight) {
		Bounds _b = iTextMesh.GetEstimatedMeshBoundsForString(iTextMesh.text);
        var _texelSize = iTextMesh.font.texelSize.x;
		int linesCount = (int)(_b.size.x / (_texelSize * iTextMesh.wordWrapWidth)) + 1;  //add 1 to round up lines count
		float _textHeight = _b.size.y * linesCount;
        while (_textHeight > iHeight)
        {
            // Each pass re-measures at the new scale, so the loop ends once the scaled estimate
            // drops to iHeight or below.
            iTextMesh.scale *= .95f;
			_b = iTextMesh.GetEstimatedMeshBoundsForString(iTextMesh.text);
			linesCount = (int)(_b.size.x / (_texelSize * iTextMesh.wordWrapWidth)) + 1;  //add 1 to round up lines count
			_textHeight = _b.size.y*linesCount;
		}
	}
	/// <summary>
	/// Divides component by component: (4,6,8) by (2,3,4) gives (2,2,2). A zero component in b
	/// follows float rules and gives infinity or NaN instead of throwing.
	/// </summary>
	public static Vector3 DivideBy(this Vector3 a, Vector3 b)
    {
		return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }
}
