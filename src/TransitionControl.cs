/*
 * Tracks pointer-inside, pointer-down and selection from EventSystem callbacks on its object,
 * reduces them to one state (Pressed, Highlighted or Normal), pushes that state to every
 * TransitionCustom in its list, and then has each one apply it. It also watches the target
 * Selectable's interactable flag each frame and forwards changes to the list. Because of
 * ExecuteInEditMode, Start and Update also run in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// description
/// caution
/// 
/// Selectable's Transition Class.  
/// Instead of Transition.
/// Use this class's inline class Transition control.
/// 
/// </summary>
[DisallowMultipleComponent]
[ExecuteInEditMode]
[SelectionBase]
public class TransitionControl :MonoBehaviour
								,IPointerDownHandler
								,IPointerUpHandler
								,ISelectHandler
								,IDeselectHandler
								,IPointerEnterHandler
								,IPointerExitHandler
{

	// target selectable
	[SerializeField] 
	private Selectable m_Selectable;
	/// <summary>
	/// Last interactable value seen; it starts true, so a Selectable that begins non-interactable
	/// is picked up by the first Update.
	/// </summary>
	private bool m_SelectableInteractable = true;

	//Button's Transition
	[SerializeField]
	private List<TransitionCustom>	m_Transition= new List<TransitionCustom>();

	private bool isPointerInside		{ get; set; }
	private bool isPointerDown			{ get; set; }
	private bool hasSelection			{ get; set; }

	private void Start()
	{
		UpdateInteractable();	// update m_transition
	}

	private void Update()
	{
		if (m_Selectable == null) {			
			return;		
		}		
		if (m_Selectable.interactable != m_SelectableInteractable) {			
			m_SelectableInteractable = m_Selectable.interactable;			
			UpdateInteractable();		
		}
	}

	private void UpdateInteractable()
	{
		// get selectable..
		if ( m_Selectable==null) {
			return;
		}
		// Update 
		foreach(var itr in m_Transition)
		{
			// Null list entries are skipped here.
			if(itr==null) continue;
			itr.interactable = m_SelectableInteractable;
			itr.EvaluateAndTransitionToSelectionState();
		}

	}
		
	/// <summary>  
	/// クリックされてるかどうか  
	/// </summary>  
	protected bool IsPressed()
	{
		// Dragging out while held clears Pressed even though the button is still down.
		return isPointerInside && isPointerDown;
	}

	/// <summary>  
	/// HighlightedなTransitionになるべきかどうか  
	/// </summary>  
	protected bool IsHighlighted(BaseEventData eventData)
	{
		if (IsPressed())
			return false;

		var selected = hasSelection;  
		if (eventData is PointerEventData)
		{
			var pointerData = eventData as PointerEventData;
			// Three cases highlight: pressed here then dragged out, hovering after a press that
			// began here, and hovering with nothing pressed. Example: held on this object and
			// moved out gives down=true, inside=false, pointerPress=this, so Highlighted.
			selected |= (isPointerDown && !isPointerInside && pointerData.pointerPress == gameObject) ||  
				(!isPointerDown && isPointerInside && pointerData.pointerPress==gameObject) ||
				(!isPointerDown && isPointerInside && pointerData.pointerPress==null);
		}
		else			
			selected |= isPointerInside;

		return selected;
	}

	/// <summary>  
	/// 状態判定 + transitionを行う  
	/// </summary>  
	private TransitionCustom.SelectionState UpdateSelectionState(BaseEventData eventData)
	{
		// Disabled is never picked here; TransitionCustom swaps it in when not interactable.
		var state = TransitionCustom.SelectionState.Normal;
		if (IsPressed())
			state = TransitionCustom.SelectionState.Pressed;
		else if(IsHighlighted(eventData))
			state = TransitionCustom.SelectionState.Highlighted;

		// This only stores the state; nothing visible changes until each entry is evaluated.
		foreach (TransitionCustom t in m_Transition) {
			t.UpdateSelectionState(state);
		}
		return state;
	}

	private void EvaluateAndTransitionToSelectionState()
	{
		foreach (TransitionCustom t in m_Transition) {
			t.EvaluateAndTransitionToSelectionState();
		}
	}
		

	public void OnPointerDown(PointerEventData eventData)  
	{  
		// Right and middle buttons are ignored.
		if (eventData.button != PointerEventData.InputButton.Left)  
			return;  

		isPointerDown = true;  
		UpdateSelectionState(eventData);  
		// Evaluation must follow the state update so the new state is what gets applied.
		EvaluateAndTransitionToSelectionState();  
	}  

	public void OnPointerUp(PointerEventData eventData)  
	{  
		if (eventData.button != PointerEventData.InputButton.Left)  
			return;  

		isPointerDown = false;  
		UpdateSelectionState(eventData);  
		EvaluateAndTransitionToSelectionState();  
	}  

	public void OnSelect(BaseEventData eventData)  
	{  
		hasSelection = true;  
		UpdateSelectionState(eventData);  
		EvaluateAndTransitionToSelectionState();  
	}  

	public void OnDeselect(BaseEventData eventData)  
	{  
		hasSelection = false;  
		UpdateSelectionState(eventData);  
		EvaluateAndTransitionToSelectionState();  
	}  

	/// <summary>  
	/// MouseがUIに入ったときの状態変化  
	/// </summary>  
	public void OnPointerEnter(PointerEventData eventData)  
	{  
		isPointerInside = true;  
		UpdateSelectionState(eventData);  
		EvaluateAndTransitionToSelectionState();  
	}  

	/// <summary>  
	/// MouseがUIから出たときの状態変化  
	/// </summary>  
	public void OnPointerExit(PointerEventData eventData)  
	{  
		isPointerInside = false;  
		UpdateSelectionState(eventData);  
		EvaluateAndTransitionToSelectionState();  
	}  
}
