/*
 * Shows a scrolling list of replays through UIWrapContent, which holds a few content objects and
 * rebinds them to items through OnInitializeItem. Opponent emblem textures, and country textures
 * where a code exists, are deduplicated: those of the first visible entries load as one group, and
 * the rest are queued in _loadQueue. The queue starts only after that group has loaded, at which
 * point onLoaded is called. Every finished path joins _loadedTextures, which is passed to each
 * content's Setup and removed as a group when the dialog is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cute;
using Wizard.Dialog.Replay;

namespace Wizard {

	public class ReplayDialog : MonoBehaviour {

		[SerializeField]
		private GameObject _replayDialogContent;

		[SerializeField]
		private GameObject _noReplayLabel;

		[SerializeField]
		private UIWrapContent _wrapContent;

		[SerializeField]
		private UIScrollView _scrollView;

		public System.Action OnClickReplayButton;

		private List<ReplayInfoItem> _items;
		private List<string> _initTextures = new List<string> ();
		private List<string> _loadedTextures = new List<string> ();

		private LoadQueue _loadQueue = new LoadQueue();

		public void SetupContents(List<ReplayInfoItem> items, Action onLoaded) {
			_items = items;

			_wrapContent.onInitializeItem = this.OnInitializeItem;
			_noReplayLabel.SetActive (items.Count == 0);
			// Wrap indices run from 0 down to -(Count-1), and OnInitializeItem negates them: with
			// 5 items minIndex is -4, and realIndex -3 maps to _items[3].
			_wrapContent.minIndex = -(items.Count - 1);
			_wrapContent.maxIndex = 0;

			// Entries that fit in the panel plus one: height 500 and item size 120 give 4 + 1 = 5.
			// Scrolling stays on unless that exceeds the item count, so 5 items with 5 slots can
			// still scroll.
			int firstContentsCount = (int)(_scrollView.panel.height / _wrapContent.itemSize) + 1;
			bool canScroll = ((firstContentsCount > items.Count) == false);
			firstContentsCount = Math.Min (firstContentsCount, items.Count);

			for (int i = 0; i < firstContentsCount; ++i) {
				string emblemPath = this.GetEmblemTexturePath (_items [i], false);
				string countryPath = this.GetCountryTexturePath (_items [i], false);
				// Contains checks keep shared textures from being loaded twice.
				if (_initTextures.Contains (emblemPath) == false) {
					_initTextures.Add (emblemPath);
				}
				if (string.IsNullOrEmpty(countryPath) == false && _initTextures.Contains (countryPath) == false) {
					_initTextures.Add (countryPath);
				}
			}

			List<string> paths = new List<string> ();
			// Remaining entries queue only paths not already in the initial group or already
			// queued.
			for (int i = firstContentsCount; i < items.Count; ++i) {
				string emblemPath = this.GetEmblemTexturePath (_items [i], false);
				string countryPath = this.GetCountryTexturePath (_items [i], false);
				if (_initTextures.Contains (emblemPath) == false && paths.Contains(emblemPath) == false) {
					paths.Add (emblemPath);
				}
				if (string.IsNullOrEmpty (countryPath) == false && _initTextures.Contains (countryPath) == false && paths.Contains(countryPath) == false) {
					paths.Add (countryPath);
				}
			}

			for(int i = 0 ; i < paths.Count ; ++i ) {
				string path = paths [i];
				// path is declared inside the loop, so each completion adds its own path.
				_loadQueue.AddToLast (path, new List<string>{path}, null, (id) => {
					_loadedTextures.Add(path);
				});
			}

			// With a single visible entry, its content is placed straight under the scroll view
			// and set up at once instead of going through the wrap content.
			if (firstContentsCount == 1) {
				GameObject content = this.AddContent (_scrollView.gameObject);
				StartCoroutine (content.GetComponent<ReplayDialogContent> ().Setup (_items [0], _loadedTextures));
			} else {
                for (int i = 0; i < firstContentsCount; ++i) {
                    // These children are later filled with items through OnInitializeItem as the
                    // wrap content positions them.
                    this.AddContent (_wrapContent.gameObject);
                }
			}
            _scrollView.ResetPosition ();
			_scrollView.enabled = canScroll;
			_scrollView.verticalScrollBar.gameObject.SetActive (canScroll);

			StartCoroutine (ResourcesManager.LoadAssetGroupAsync (_initTextures, () => {
				_loadedTextures.AddRange(_initTextures);
				_loadQueue.Start();
				onLoaded.Call();
			}, true));
		}

		private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex) {
			ReplayInfoItem item = _items [-realIndex];
			StartCoroutine( go.GetComponent<ReplayDialogContent>().Setup(item, this._loadedTextures));
		}

		private string GetEmblemTexturePath(ReplayInfoItem item, bool isfetch)
		{
			return ResourcesManager.GetAssetTypePath(item.opponent_emblem_id,ResourcesManager.AssetLoadPathType.Emblem_S, isfetch);
		}

		private string GetCountryTexturePath(ReplayInfoItem item, bool isfetch)
		{
			if (string.IsNullOrEmpty(item.opponent_country_code))
			{
				return string.Empty;
			}
			return ResourcesManager.GetAssetTypePath(item.opponent_country_code, ResourcesManager.AssetLoadPathType.Country_S, isfetch);
		}

		private void OnDestroy() {
			// Runs on UIManager because coroutines on this object stop once it is destroyed.
			UIManager.GetInstance ().StartCoroutine (UnloadTextures ());
		}

		private IEnumerator UnloadTextures() {
			this._loadQueue.Clear ();
			// Waits for the queue to finish clearing before the loaded textures are removed.
			while (this._loadQueue.IsClearing ()) {
				yield return null;
			}
			ResourcesManager.RemoveAssetGroup (_loadedTextures);
		}

        private GameObject AddContent(GameObject gameObject) {
            GameObject content = NGUITools.AddChild(gameObject, _replayDialogContent);
            ReplayDialogContent replayDialog = content.GetComponent<ReplayDialogContent>();

            // The content prefab must carry a UIDragScrollView component.
            replayDialog.GetComponent<UIDragScrollView>().scrollView = _scrollView;

            // The public action is read at click time, so a later reassignment of
            // OnClickReplayButton still takes effect.
            replayDialog.OnClickReplayButton = () => {
                OnClickReplayButton.Call();
            };

            return content;
        }
    }
}
