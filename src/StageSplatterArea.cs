using UnityEngine;
using System.Collections.Generic;

/*
	Class used to easily attach objects to surfaces, and to transform a texture to other points of view (eg calculating perspective to simulate curve)
*/ 

/// <summary>
/// Holds splatter objects on a surface made of polygon regions and rescales them so they fit the
/// surface's faked perspective.
/// </summary>
public class StageSplatterArea : MonoBehaviour {
	// Properties
	public SplatterAreaOrientation orientation;
	
	// Lists of 2d polygon colliders attached to its own gameobject, defining splatter areas
	public List<PolygonCollider2D> splatterAreaDefinitions;

	// Structures not used with the back wall orientation
	public float farthestPoint;
	/// <summary>
	/// For Floor and Ceiling these are y values, for the side walls x values;
	/// BakeClosestFarthestPoints fills them from the region points.
	/// </summary>
	public float closestPoint;
	// Curviness of ceiling and floor orientation
	[Range (0, 1)] public float curviness;
	protected List<GameObject> attachedObjects=new List<GameObject>(); //List of objects attached to current splatter surface
	// squashes objects in the direction normal to the surface (used at the wall orientation to simulate a circular wall, and in the Floor and Ceiling orientation to turn a rectangular-shape image to the appropriate perspective-simulating shape)
	[Range (0, 1)] public float squishiness=0.5f;
	// Used in the Floor and Ceiling orientation to set which end of the splatter area has minimum scale
	[Range (0, 1)] public float minPerspectiveScale=0.5f; 
	
	
	// creates a prefab and attack it to the splatter area
	// if the prefab position is not within the area, it returns null, not creating the splatter object.
	// Otherwise, it creates and return it.
	// if adjustGameObject is false, the object won't be affected by perspective or squashing
	public GameObject CreateSplatterObject(GameObject prefab, Vector3 splatPosition, Quaternion splatRotation, bool adjustGameObject=true){
		if(prefab!=null && IsPointInArea(splatPosition)){
			// The depth is matched to the area so the object lines up with the surface it was
			// tested against.
			splatPosition.z=this.transform.position.z; // make sure there is no parallax error
			GameObject newSplatter=(GameObject)Instantiate(prefab, splatPosition, splatRotation);
			Attach(newSplatter, adjustGameObject);
			return newSplatter;
		}
		return null;
	}

	// receives a gameobject already instantiated, checks wheter its position is within the splatter area. If it is, attaches it to the area and return true. If it isn't, does nothing and return false
	public bool AttachSplatterObject(GameObject goToAttach, bool adjustGameObject=true){
		if(goToAttach!=null && IsPointInArea(goToAttach.transform.position)){
			Attach (goToAttach, adjustGameObject);
			return true;
		}
		return false;
	}

	// attaches gameobject to the splatter area
	protected void Attach(GameObject goToAttach, bool adjustGameObject=true){
		// instantiate a new gameobject and attach it as parent to the other gameobject, essentially doing a null parent object
		GameObject parentObject=new GameObject("splatterGO");
		// protects the parenting of the splatter object, so the objects can still move accordingly with the stage scroll
		parentObject.transform.parent=this.transform;
		// The holder is placed on the object, so scaling the holder shrinks the object about its
		// own position and leaves it where it was.
		parentObject.transform.position=(goToAttach.transform.position);
		// splatter object is made child of parent
		goToAttach.transform.parent=parentObject.transform;

		// DestroyListener is handed the splatter object; the holder is stored in attachedObjects
		// so ClearAttachedObjects can destroy it.
		parentObject.AddComponent<DestroyListener>().observedComponent=goToAttach;
		attachedObjects.Add(parentObject);

		if(adjustGameObject){
			if(orientation==SplatterAreaOrientation.BackWall) {
				parentObject.transform.localScale=squishiness*parentObject.transform.localScale; // squash in the z direction
			}
			else{
				// Stays 1 only for an orientation not listed below, which means no perspective
				// shrink.
				float percentAwayFromCamera=1;
				Vector3 scale=parentObject.transform.localScale;
				if(orientation==SplatterAreaOrientation.Floor){
					// vertical calculations
					// calculate the percentage (0 = far, 1 = close)
					percentAwayFromCamera=(parentObject.transform.position.y-farthestPoint)/(closestPoint-farthestPoint);
					scale.y=squishiness*scale.y;
					// gives curvature to the texture, making it thinner the farther away the object is
					scale.y=(1-(1-percentAwayFromCamera)*curviness)*scale.y;
					// make modifications to the prefab's scale, shrinking it at the y axis as it goes 'back' in our faux 3d perspective (using the y as depth), attempting to preserve its relative y scale
				}else if(orientation==SplatterAreaOrientation.Ceiling){
					// calculate the percentage (0 = far, 1 = close)
					percentAwayFromCamera=(parentObject.transform.position.y-farthestPoint)/(closestPoint-farthestPoint);
					scale.y=squishiness*scale.y;
					// gives curvature to the texture, making it thinner the farther away the object is
					scale.y=(1-(1-percentAwayFromCamera)*curviness)*scale.y;
					// make modifications to the prefab's scale, shrinking it at the y axis as it goes 'back' in our faux 3d perspective (using the y as depth), attempting to preserve its relative y scale
				}else if(orientation==SplatterAreaOrientation.RightWall){
					// calculate the percentage (0 = far, 1 = close)
					percentAwayFromCamera=(parentObject.transform.position.x-farthestPoint)/(closestPoint-farthestPoint);
					scale.x=squishiness*scale.x;
					scale.x=(1-(1-percentAwayFromCamera)*curviness)*scale.x;
				}else if(orientation==SplatterAreaOrientation.LeftWall){
					// calculate the percentage (0 = far, 1 = close)
					percentAwayFromCamera=(parentObject.transform.position.x-farthestPoint)/(closestPoint-farthestPoint);
					scale.x=squishiness*scale.x;
					scale.x=(1-(1-percentAwayFromCamera)*curviness)*scale.x;
				}
				// compress it towards the size in percentAwayFromCamera, scaling it proportionally at minPerspectiveScale times
				Vector3 final_scale=(minPerspectiveScale+percentAwayFromCamera*(1-minPerspectiveScale))*scale;
				parentObject.transform.localScale=final_scale;
			}
		}
	}



	// removes all game objects that were attached to this splatter area
	public void ClearAttachedObjects(){
		// Entries can already be destroyed, and a destroyed Unity object compares equal to null,
		// so those are skipped.
		foreach(GameObject go in attachedObjects){
			if(go!=null){
				DestroyImmediate(go);
			}
		}
		attachedObjects.Clear();
	}

	// calculates the closest and farthest point of all splatter regions defined in the inspector
	public void BakeClosestFarthestPoints(){
		// not used with the back wall orientation
		if(orientation==SplatterAreaOrientation.BackWall) return;

		// baking calculations
		float possibleMin=100;
		// The bounds start at ±100, so this only works for regions whose points lie within that
		// range.
		float possibleMax=-100;
		// for each defined region
		foreach(PolygonCollider2D pc in splatterAreaDefinitions){
			// for each point in current wall
			foreach(Vector2 p in pc.points){
				// set the global position of the point
				Vector2 p_=p+new Vector2(pc.gameObject.transform.position.x, pc.gameObject.transform.position.y);

				switch(orientation){
				case SplatterAreaOrientation.Floor:
					if(p_.y<possibleMin) possibleMin=p_.y;
					if(p_.y>possibleMax) possibleMax=p_.y;
					break;
				case SplatterAreaOrientation.Ceiling:
					if(p_.y<possibleMin) possibleMin=p_.y;
					if(p_.y>possibleMax) possibleMax=p_.y;
					break;
				case SplatterAreaOrientation.RightWall:
					if(p_.x<possibleMin) possibleMin=p_.x;
					if(p_.x>possibleMax) possibleMax=p_.x;
					break;
				case SplatterAreaOrientation.LeftWall:
					if(p_.x<possibleMin) possibleMin=p_.x;
					if(p_.x>possibleMax) possibleMax=p_.x;
					break;
				}
			}
		}
                // sets the most relevant values as the max and min
		if(orientation==SplatterAreaOrientation.Ceiling || orientation==SplatterAreaOrientation.RightWall){
			// On Ceiling and RightWall the larger coordinate is the close end. On Floor and
			// LeftWall the smaller one is.
			closestPoint=possibleMax;
			farthestPoint=possibleMin;
		}else{
			closestPoint=possibleMin;
			farthestPoint=possibleMax;
		}
	}

	// returns true if the specified point (in global positions) is in any of the splatter area regions specified in the inspector
	public bool IsPointInArea(Vector3 point){
		// z is dropped because the regions are 2D colliders.
		Vector2 point_=new Vector2(point.x, point.y);
		// for each defined region
		foreach(PolygonCollider2D pc in splatterAreaDefinitions){
			// When the list is empty this never runs, so no point is inside and nothing gets
			// attached.
			if(pc.OverlapPoint(point_)){
                return true;
			}
		}
        return false;
	}
}
