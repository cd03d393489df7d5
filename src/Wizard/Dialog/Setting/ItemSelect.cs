/*
 * Provides a settings row with a title, a state display for the current value and a drop-down list
 * built from the _resolutionItem prefab. SetPossibleResolutionValues splits each value on '×' into
 * width and height labels, while SetPossibleValues and SetPossibleIdValues show one centre label,
 * optionally converted by a text function. Clicking an entry closes the list, updates the state
 * display and _currentValue, then fires the callbacks added through AddChangeCallback. Call
 * SetScrollView before populating, because entries receive the parent drag scroll view only when
 * they are created.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Wizard.Dialog.Setting {
	public class ItemSelect : Item {

		/// <summary>
		/// Offset of the list sprite's bottom anchor from the last entry.
		/// </summary>
		private const int BOTTOM_PADDING = -10;
		/// <summary>
		/// Width given to the centre label of entries and of the state display.
		/// </summary>
		private const int NORMAL_ITEM_SIZE = 188;

		/// <summary>
		/// The panel depth is raised while the list is open so it draws above neighbouring rows.
		/// </summary>
		private const int PANEL_DEPTH_CLOSE = 30;
		private const int PANEL_DEPTH_OPEN = 50;

		[SerializeField]
		private UILabel _title;

		[SerializeField]
		private GameObject _state;

		[SerializeField]
		private GameObject _separatorLineObj;

		[SerializeField]
		private UIButton _button;

		[SerializeField]
		private GameObject _list;

		[SerializeField]
		private UITable _table;

		[SerializeField]
		private BoxCollider _listCollider;

		/// <summary>
		/// Multicast delegate: each AddChangeCallback call adds another handler.
		/// </summary>
		private EventDelegate.Callback _onClick;

		[SerializeField]
		private GameObject _resolutionItem;

		[SerializeField]
		private UIPanel _panel;

		private string _currentValue;
		/// <summary>
		/// Overwritten for every entry created, so it ends up holding the colour of the last
		/// entry's sprite; SetToGrey reapplies it.
		/// </summary>
		private Color _originalColor;
		private UIScrollView _parentScrollView;

		/// <summary>
		/// Holds the displayed text after conversion, not the raw input, and skips empty inputs.
		/// </summary>
		private List<string> _possibleValues;
		/// <summary>
		/// Only entries made by SetPossibleValues are tracked here and destroyed on its next call.
		/// </summary>
		private List<GameObject> _items;

		public List<string> PossibleValues {
			get {
				return _possibleValues;
			}
		}

		private void Awake() {
			// The button toggles the list open and closed.
			_button.onClick.Add (new EventDelegate (() => {
				this.SetListVisible(!_list.activeSelf);

			}));

			// A press on the list collider, whether going down or up, closes the list.
			UIEventListener.Get (_listCollider.gameObject).onPress = delegate (GameObject g, bool b) {
				this.SetListVisible(false);
			};
		}

		/// <summary>
		/// Each value must contain '×' with text on both sides, or indexing resolution[1] throws;
		/// for example "1280×720" gives width "1280" and height "720".
		/// </summary>
		public void SetPossibleResolutionValues(List<string> possibleValues, bool resizeListSprite) {

			for (int i = 0; i < possibleValues.Count; ++i) {
				var go = NGUITools.AddChild (_table.gameObject, _resolutionItem);
				var item = possibleValues [i];
				var resolution = item.Split ('×');
				go.transform.FindChild("width").gameObject.GetComponent<UILabel>().text = resolution[0];
				go.transform.FindChild("height").gameObject.GetComponent<UILabel>().text = resolution[1];

				go.SetActive (true);
				// Unity object check: true only after SetScrollView has supplied a live view.
				if (_parentScrollView) {
					var drag = NGUITools.AddMissingComponent<UIDragScrollView> (go);
					drag.scrollView = _parentScrollView;
				}

				// The list sprite's bottom is anchored to the last entry so the background ends
				// just below it.
				if (resizeListSprite && i == possibleValues.Count - 1) {
					UISprite sprite = _list.GetComponent<UISprite> ();
					sprite.bottomAnchor.target = go.transform;
					sprite.bottomAnchor.relative = 0f;
					sprite.bottomAnchor.absolute = BOTTOM_PADDING;
				}

				_originalColor = go.GetComponentInChildren<UISprite> ().color;
				// Hovering shows the entry's highlight sprite and leaving hides it.
				UIEventListener.Get (go).onHover = (g, b) => {
					go.GetComponentInChildren<UISprite> ().enabled = b;
				};
				// item is declared inside the loop, so each handler sets its own entry's value.
				UIEventListener.Get (go).onClick = (g) => {
					go.GetComponentInChildren<UISprite> ().enabled = false;
					this.SetListVisible(false);
					this.SetResolutionValue(item);
					if (_onClick != null) {
						_onClick ();
					}
				};
			}
		}

		public void SetPossibleIdValues(List<string> possibleValues, bool resizeListSprite){
			// Each input is treated as a SystemText key, so the list and GetValue hold the
			// looked-up text, not the key.
			this.SetPossibleValues (possibleValues, resizeListSprite, (s) => {
				return Data.SystemText.Get (s);
			});
		}
		public void SetPossibleValues(List<string> possibleValues, bool resizeListSprite, Func<string, string> textChange = null) {
			if (_possibleValues != null) {
				_possibleValues.Clear ();
			} else {
				_possibleValues = new List<string> ();
			}

			var systemText = Data.SystemText;

			if (_items != null) {
				foreach (var go in _items) {
					Destroy (go);
				}
				_items.Clear ();
			} else {
				_items = new List<GameObject> ();
			}

			for (int i = 0; i < possibleValues.Count; ++i) {
				// Null or empty values get no entry, so positions can shift: ["a", "", "b"] yields
				// two entries, and _possibleValues holds "a" and "b".
				if (string.IsNullOrEmpty (possibleValues [i])) {
					continue;
				}
				var go = NGUITools.AddChild (_table.gameObject, _resolutionItem);
				_items.Add (go);
				var item = possibleValues [i];
				if (textChange != null) {
					item = textChange (item);
				}
				_possibleValues.Add (item);
				go.transform.FindChild("width").gameObject.SetActive(false);
				go.transform.FindChild("height").gameObject.SetActive(false);
				var label = go.transform.FindChild("center").gameObject.GetComponent<UILabel>();
				label.width = NORMAL_ITEM_SIZE;
				label.text = item;

				go.SetActive (true);
				if (_parentScrollView) {
					var drag = NGUITools.AddMissingComponent<UIDragScrollView> (go);
					drag.scrollView = _parentScrollView;
				}

				_originalColor = go.GetComponentInChildren<UISprite> ().color;
				UIEventListener.Get (go).onHover = (g, b) => {
					go.GetComponentInChildren<UISprite> ().enabled = b;
				};
				UIEventListener.Get (go).onClick = (g) => {
					go.GetComponentInChildren<UISprite> ().enabled = false;
					this.SetListVisible(false);
					// The converted text is stored, so GetValue returns what is displayed.
					this.SetValue(item);
					if (_onClick != null) {
						_onClick ();
					}
				};
			}

			// Skipped when every input was empty, since there is no last entry to anchor to.
			if (resizeListSprite && _items.Count > 0) {
				GameObject lastItem = _items [_items.Count - 1];
				UISprite sprite = _list.GetComponent<UISprite> ();
				sprite.bottomAnchor.target = lastItem.transform;
				sprite.bottomAnchor.relative = 0f;
				sprite.bottomAnchor.absolute = BOTTOM_PADDING;
			}

			// Asks the table to lay out again and re-evaluates the anchors so the background
			// follows the new last entry.
			_table.repositionNow = true;
			UISprite list = _list.GetComponent<UISprite>();
			list.ResetAndUpdateAnchors();
		}

		private void SetListVisible(bool b) {
			_list.SetActive(b);
			// The collider is enabled only while the list is open, which is when the press handler
			// from Awake can close it.
			_listCollider.enabled = b;
            _panel.depth = b ? PANEL_DEPTH_OPEN : PANEL_DEPTH_CLOSE;

			UISprite listSprite = _list.GetComponent<UISprite>();
			listSprite.ResetAndUpdateAnchors();
            listSprite.gameObject.SetActive(b);
        }

		/// <summary>
		/// Same '×' rule as SetPossibleResolutionValues; the value is stored unsplit.
		/// </summary>
		public void SetResolutionValue(string value) {
			_currentValue = value;
			var resolution = value.Split ('×');
			_state.transform.FindChild("width").gameObject.GetComponent<UILabel>().text = resolution[0];
			_state.transform.FindChild("height").gameObject.GetComponent<UILabel>().text = resolution[1];
		}

		public void SetValue(string value) {
			_currentValue = value;
			// Width and height labels are hidden so only the centre label shows the value.
			_state.transform.FindChild("width").gameObject.SetActive(false);
			_state.transform.FindChild("height").gameObject.SetActive(false);
			var label = _state.transform.FindChild("center").gameObject.GetComponent<UILabel>();
			label.width = NORMAL_ITEM_SIZE;
			label.text = value;
		}

		public string GetValue() {
			return _currentValue;
		}

		public void SetTitleLabel(string title) {
			_title.text = title;
		}

		public override void AddChangeCallback(EventDelegate.Callback callback) {
			_onClick += callback;
		}

		public override void SetActive_SeparatorLine(bool isActive) {
			_separatorLineObj.SetActive (isActive);
		}

		public void SetTitleTextLocalPos(Vector3 localPos) {
			_title.transform.localPosition = localPos;
		}

		public void SetToGrey(bool b) {
			// The whole row is greyed or restored, then the separator is set back to normal and
			// every list sprite, inactive ones included, gets _originalColor again.
			UIManager.SetObjectToGrey (this.gameObject, b);
			UIManager.SetObjectToGrey (_separatorLineObj, false);
			UISprite[] sprites = _table.GetComponentsInChildren<UISprite> (true);
			foreach (var sprite in sprites) {
				sprite.color = _originalColor;
			}
		}

		public void SetScrollView(UIScrollView view) {
			// The collider and the button also forward drags to the scroll view, and the view is
			// kept for entries created later.
			var dmy = NGUITools.AddMissingComponent<UIDragScrollView> (_listCollider.gameObject);
			dmy.scrollView = view;
			_parentScrollView = view;

			var dmy2 = NGUITools.AddMissingComponent<UIDragScrollView> (_button.gameObject);
			dmy2.scrollView = view;
		}
	}
}
