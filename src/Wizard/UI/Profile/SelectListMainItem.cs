/*
 * Drives one selectable item in a profile selection list: it sets the item's texture, sprite
 * visibility and name, and wires the caller's click and drag handlers onto its collider. Showing
 * the select or new mark restarts that mark's tweens, which Awake looks up once. Each setter does
 * nothing when its target object is unassigned.
 */
using UnityEngine;
using Wizard;
using Wizard.UI.Profile;
using Cute;

namespace Wizard.UI.Profile
{
	public class SelectListMainItem : MonoBehaviour {
		[SerializeField]
		private GameObject _obj_collider;

		[SerializeField]
		private UITexture _tex_main;

		[SerializeField]
		private UISprite _sprite_main;

		[SerializeField]
		private UILabel _label_name;

		[SerializeField]
		private GameObject _obj_selectMark;
		[SerializeField]
		private GameObject _obj_newMark;

		private TweenAlpha _tweenAlpha_selectMark = null;
		private TweenPosition _tweenPos_newMark = null;
		private TweenAlpha _tweenAlpha_newMark  = null;

		
		/// <summary>
		/// Tweens are looked up once here, so a mark object that is unassigned leaves its tweens
		/// null.
		/// </summary>
		void Awake()
		{
			if( _obj_selectMark != null ) _tweenAlpha_selectMark = _obj_selectMark.GetComponent<TweenAlpha>();
			
			if( _obj_newMark != null ) { 
				_tweenPos_newMark   = _obj_newMark.GetComponent<TweenPosition>();
				_tweenAlpha_newMark = _obj_newMark.GetComponent<TweenAlpha>();
			}
		}
		
		public void SetColliderCallback(UIEventListener.VoidDelegate onClick, UIEventListener.VoidDelegate onDragStart, UIEventListener.VectorDelegate onDrag)
		{
			if( _obj_collider == null ) return;

			UIEventListener event_listener = UIEventListener.Get( _obj_collider );
			// Handlers are assigned, not added, so each call replaces the earlier callbacks, and
			// passing null clears one.
			event_listener.onClick     = onClick;
			event_listener.onDragStart = onDragStart;
			event_listener.onDrag      = onDrag;
		}
		
		public void SetMainTexture(Texture texture)
		{
			if( _tex_main != null ) _tex_main.mainTexture = texture;
		}

		public void SetActiveMainSprite(bool isActive)
		{
			if( _sprite_main == null ) return;
			// SetActive is called only when the state actually changes.
			if( _sprite_main.gameObject.activeSelf != isActive ) _sprite_main.gameObject.SetActive(isActive);
		}

		public void SetName(string name)
		{
			if( _label_name != null )
			{
				_label_name.text = Global.GetConvertWrapText( _label_name, name );
			}
		}
		
		public void SetActiveSelectMark(bool isActive)
		{
			if( _obj_selectMark == null ) return;
			
			if( _obj_selectMark.activeSelf != isActive ) _obj_selectMark.SetActive(isActive);
			
			// Tween再生
			if( isActive )
			{
				float from = _tweenAlpha_selectMark.from;
				float to   = _tweenAlpha_selectMark.to;
				
				// from and to are sorted so that from is the smaller, and a forward tween then
				// fades up while a reverse one fades down. For example, from 1 and to 0.2 with
				// Forward becomes from 0.2 and to 1.
				if( from > to )
				{
					float swap = from;
					
					from = to;
					to   = swap;
				}
				
				bool isForward = (_tweenAlpha_selectMark.direction == AnimationOrTween.Direction.Forward);
					
				_tweenAlpha_selectMark.from = (isForward ? from : to);
				_tweenAlpha_selectMark.to   = (isForward ? to : from);
				
				// The fade restarts from its beginning each time the mark is shown, even if it was
				// already visible.
				_tweenAlpha_selectMark.ResetToBeginning();
				_tweenAlpha_selectMark.PlayForward();
			}
		}
		
		public void SetActiveNewMark(bool isActive)
		{
			if( _obj_newMark == null ) return;
			
			if( _obj_newMark.activeSelf != isActive ) _obj_newMark.SetActive(isActive);
			
			// Tween再生
			if( isActive )
			{
				// The position and alpha tweens of the new mark restart together; hiding the mark
				// only deactivates it and leaves the tweens untouched.
				_tweenPos_newMark.ResetToBeginning();
				_tweenPos_newMark.PlayForward();
				
				_tweenAlpha_newMark.ResetToBeginning();
				_tweenAlpha_newMark.PlayForward();
			}
		}
		
	}
}
