/*
 * Applies one visual response to a selection state, as Selectable does: a colour tint on the
 * target graphic, a sprite override on it, or an animator trigger. Callers store a state with
 * UpdateSelectionState and then call EvaluateAndTransitionToSelectionState, which does nothing
 * while inactive, turns the state into Disabled when not interactable, and applies the matching
 * settings held in TransitionState.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[DisallowMultipleComponent]
public class TransitionCustom : MonoBehaviour
{

    private Selectable m_Selectable;

	[Serializable]
	public enum SelectionState : int
	{
		Normal = 0,
		Highlighted = 1,
		Pressed = 2,
		Disabled = 3,
	}

	/// <summary>
	/// Starts at Normal, the enum's zero value.
	/// </summary>
	SelectionState m_CurrentSelectionState;

	[SerializeField]
	TransitionState m_TransitionState = new TransitionState();

	private bool isPointerInside		{ get; set; }
	private bool isPointerDown			{ get; set; }
	private bool hasSelection			{ get; set; }

	public TransitionState transitionState
	{
		get { return m_TransitionState; }
		set { m_TransitionState = value; }
	}


	public Image image
	{
		// Null when the target graphic is not an Image, which turns sprite swaps into no-ops.
		get { return transitionState.targetGraphic as Image; }
		set { transitionState.targetGraphic = value; }
	}

	public Animator animator
	{
		// Looked up on this object on each access, not on the target graphic.
		get { return GetComponent<Animator>(); }
	}


	//-- target control
	[SerializeField]
	private bool m_Interactable = true;
	public bool interactable
	{
		get { return m_Interactable; }
		set { m_Interactable = value; }
	}

	private bool m_SelectableInteractable = true;

	public bool IsActive()
	{
		return enabled && isActiveAndEnabled && gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Needs both this component's flag and the cached selectable flag, which starts true.
	/// </summary>
	public bool IsInteractable()
	{
		return m_Interactable && SelectableIsInteractable();
	}

	public bool SelectableIsInteractable()
	{
		return m_SelectableInteractable;
	}

	// from Button.cs 

	/// <summary>  
	/// ボタンの色の変化を行う  
	/// </summary>  
	private void StartColorTween(Color targetColor, bool instant)
	{
		if (transitionState.targetGraphic == null)
			return;
		// Instant changes use zero duration; otherwise the ColorBlock fade time applies, ignoring
		// time scale and fading alpha too.
		transitionState.targetGraphic.CrossFadeColor(targetColor, instant ? 0.0f : transitionState.colors.fadeDuration, true, true);
	}

	/// <summary>  
	/// スプライトの変化を行う  
	/// </summary>  
	private void DoSpriteSwap(Sprite newSprite)
	{
		if (image == null)
			return;

		// A null sprite, as sent for Normal, clears the override and shows the Image's own sprite.
		image.overrideSprite = newSprite;
	}

	/// <summary>  
	/// アニメーションでの変化を行う  
	/// </summary>  
	private void TriggerAnimation(string triggername)
	{
		if ( animator==null 
			||!animator.enabled 
			||!animator.isActiveAndEnabled 
			||animator.runtimeAnimatorController==null 
			|| string.IsNullOrEmpty (triggername)) {
			return;
		}

		// Reset all other trigger
		animator.ResetTrigger(transitionState.animationTriggers.normalTrigger);  
		animator.ResetTrigger(transitionState.animationTriggers.pressedTrigger);   
		animator.ResetTrigger(transitionState.animationTriggers.highlightedTrigger);   
		animator.ResetTrigger(transitionState.animationTriggers.disabledTrigger); 

		animator.SetTrigger(triggername);
	}

	/// <summary>  
	/// 表示状態を変更する  
	/// 外部から呼出されて状態を変更する。色スキン以外にも使用できる。
	/// </summary>
	public void UpdateSelectionState(SelectionState _state)
	{
		// Only stores the state; it shows once EvaluateAndTransitionToSelectionState runs.
		m_CurrentSelectionState = _state;
	}


	/// <summary>  
	/// Transitionの対象に応じた変化を実行する  
	/// </summary>  
	public void EvaluateAndTransitionToSelectionState()
	{
		if (!IsActive())
			return;
		// Calls from here are never instant, so colour tints always fade.
		InternalEvaluateAndTransitionToSelectionState(false);
	}


	/// <summary>  
	/// 最終的に実行される例の奴  
	/// </summary>  
	private void InternalEvaluateAndTransitionToSelectionState(bool instant)
	{
		var currentState = m_CurrentSelectionState;
		// Example: stored Highlighted with interactable false becomes Disabled.
		if (IsActive() && !IsInteractable())
			currentState = SelectionState.Disabled;

		DoStateTransition(currentState, instant);
	}

	/// <summary>  
	/// 状態ごとのTransition  
	/// </summary>  
	protected virtual void DoStateTransition(SelectionState state, bool instant)
	{
		Color tintColor;
		Sprite transitionSprite;
		string triggerName;

		switch (state)
		{
		case SelectionState.Normal:
			{
				tintColor = transitionState.colors.normalColor;
				transitionSprite = null;
				triggerName = transitionState.animationTriggers.normalTrigger;
				break;
			}
		case SelectionState.Highlighted:
			{
				tintColor = transitionState.colors.highlightedColor;
				transitionSprite = transitionState.spriteState.highlightedSprite;
				triggerName = transitionState.animationTriggers.highlightedTrigger;
				break;
			}
		case SelectionState.Pressed:
			{
				tintColor = transitionState.colors.pressedColor;
				transitionSprite = transitionState.spriteState.pressedSprite;
				triggerName = transitionState.animationTriggers.pressedTrigger;
				break;
			}
		case SelectionState.Disabled:
			{
				tintColor = transitionState.colors.disabledColor;
				transitionSprite = transitionState.spriteState.disabledSprite;
				triggerName = transitionState.animationTriggers.disabledTrigger;
				break;
			}
		default:
			{
				tintColor = Color.black;
				transitionSprite = null;
				triggerName = string.Empty;
				break;
			}
		}
		// ちゃんと活性化してたら変化  
		if (gameObject.activeInHierarchy)
		{
			// Transition.None matches no case, so nothing changes.
			switch (transitionState.transition)
			{
			case Selectable.Transition.ColorTint:
				// With the default multiplier of 1 the colour is unchanged; a multiplier of 2
				// doubles each channel, alpha included.
				StartColorTween(tintColor * transitionState.colors.colorMultiplier, instant);
				break;
			case Selectable.Transition.SpriteSwap:
				DoSpriteSwap(transitionSprite);
				break;
			case Selectable.Transition.Animation:
				TriggerAnimation(triggerName);
				break;
			}
		}
	}
}

/// <summary>  
/// Transitionに必要な情報をまとめたクラス  
/// </summary>  
[Serializable]
public class TransitionState {

	[SerializeField]
	SpriteState m_SpriteState;

	[SerializeField]
	Graphic m_TargetGraphic;

	[SerializeField]
	Selectable.Transition m_Transition = Selectable.Transition.ColorTint;

	[SerializeField]
	ColorBlock m_Colors = ColorBlock.defaultColorBlock;

	[SerializeField]
	AnimationTriggers m_AnimationTriggers = new AnimationTriggers();

	public Selectable.Transition	transition{
		get{ return m_Transition; }
		set{ m_Transition = value; }
	}

	/// <summary>
	/// ColorBlock and SpriteState are structs, so these getters return copies; change a field by
	/// assigning the whole value back.
	/// </summary>
	public ColorBlock	colors{
		get{ return m_Colors; }
		set{ m_Colors = value; }
	}

	public SpriteState spriteState{
		get{ return m_SpriteState; }
		set{ m_SpriteState = value; }
	}

	public AnimationTriggers	animationTriggers{
		get{ return m_AnimationTriggers; }
		set{ m_AnimationTriggers = value; }
	}

	public Graphic targetGraphic {
		get{ return m_TargetGraphic; }
		set{ m_TargetGraphic = value; }
	}

}
