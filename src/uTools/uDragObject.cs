/*
 * Moves a UI RectTransform by each pointer drag delta, passing the move to uTweenPosition.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace uTools {
	[AddComponentMenu("uTools/Internal/Drag Object(uTools)")]
	public class uDragObject : MonoBehaviour, IDragHandler {

		public RectTransform target;
	    private RectTransform cacheTarget
	    {
	        get
	        {
	            // Falls back to this object's RectTransform and stores it in target for later
	            // calls.
	            if (target == null)
	                target = GetComponent<RectTransform>();
	            return target;
	        }
	    }

		// Use this for initialization
		void Start () {
	
		}
		
		// Update is called once per frame
		void Update () {
	
		}

		public void OnDrag (PointerEventData eventData)
		{
			Vector3 beforeVec = cacheTarget.localPosition;
			// Adds the pointer delta in x and y to the local position and keeps z unchanged.
			Vector3 vec = beforeVec + new Vector3(eventData.delta.x, eventData.delta.y, 0);
			uTweenPosition.Begin(cacheTarget.gameObject, beforeVec, vec, 0.02f, 0f );
		}
	}

}
