/*
 * Holds the scene parts of the paged list (the panel, both page buttons and the page labels) and
 * exposes them to SelectList through setters and callback hookups. Its public float fields set the
 * slide distances, tween times, drag threshold and hold-repeat interval, which SelectList reads
 * directly.
 */
using UnityEngine;

namespace Wizard.UI.Profile
{
	public class SelectListBase : MonoBehaviour
	{
		[SerializeField] private GameObject _obj_panel;
		[SerializeField] private GameObject _obj_toPrevPageBtn;
		[SerializeField] private GameObject _obj_toNextPageBtn;
		[SerializeField] private UILabel _label_headline_page;
		[SerializeField] private UILabel _label_page;

		/// <summary>
		/// Distances for the incoming and outgoing pages are in panel local units; the times are in
		/// seconds.
		/// </summary>
		[SerializeField] public float _pageAppearMovingDist = 1100;
        [SerializeField] public float _pageDisappearMovingDist = 1100;
        [SerializeField] public float _pageAppearTime = 0.4f;
		[SerializeField] public float _pageDisappearTime = 0.15f;

		/// <summary>
		/// Smallest horizontal drag step that turns a page.
		/// </summary>
		[SerializeField] public float _dragDistForChangePage = 30;
		/// <summary>
		/// Seconds a page button must be held before it turns a page, and between repeats.
		/// </summary>
		[SerializeField] public float _pressTimeForChangePage = 0.4f;

		private void Awake()
		{
			// The headline text comes from the system text table.
			_label_headline_page.text = Data.SystemText.Get("Profile_0016");
		}

		public GameObject AddChildToPanel( GameObject child )
		{
			return NGUITools.AddChild( _obj_panel, child );
		}

		/// <summary>
		/// Assigning replaces any handlers already set on the panel's listener.
		/// </summary>
		public void SetPanelCallback( UIEventListener.VoidDelegate onDragStart, UIEventListener.VectorDelegate onDrag )
		{
			UIEventListener listener = UIEventListener.Get( _obj_panel );
			
			listener.onDragStart = onDragStart;
			listener.onDrag = onDrag;
		}
		
		public void SetActivePrevPageBtn( bool isActive )
		{
			_obj_toPrevPageBtn.SetActive( isActive );
		}

		public void SetPrevPageBtnCallback( UIEventListener.BoolDelegate onPress )
		{
			UIEventListener listener = UIEventListener.Get( _obj_toPrevPageBtn );

			listener.onPress = onPress;
		}
		
		public void SetActiveNextPageBtn( bool isActive )
		{
			_obj_toNextPageBtn.SetActive( isActive );
		}
		
		public void SetNextPageBtnCallback( UIEventListener.BoolDelegate onPress )
		{
			UIEventListener listener = UIEventListener.Get( _obj_toNextPageBtn );

			listener.onPress = onPress;
		}

		public void SetPageLabel( string text )
		{
			_label_page.text = text;
		}
	}
}
