/*
 * Runs a show/hide state machine over all child Views, optionally loading a scene once hidden.
 * Show and Hide record the requested state and, unless a transition is under way, start every
 * child's tweens and wait the longest child time through a DOTween delayed call targeted at this
 * object. On completion the state is settled and checked against the latest request, reversing if
 * it changed, or else firing OnShowComplete or loading the requested scene.
 */
using UnityEngine;
using DG.Tweening;
 using UnityEngine.SceneManagement;

	public class ViewManager : MonoBehaviour{
		
		public enum ViewState
		{
			IS_SHOWN,
			IN_TRANSITION,
			IS_HIDDEN
		}
		// Callback signatures are useful for API documentation purposes
		public delegate void OnShowCompleteDelegate();
		
		public string label = "vm";
		public bool showOnStart = true;
		
		private string _requestedSceneId;
		private ViewState _viewState = ViewState.IS_HIDDEN;
		
		// Callbacks
		public OnShowCompleteDelegate OnShowComplete;
		
		private ViewState _requestedState;
		
		protected ViewManager()
		{
		
		}

		public void LoadScene( string id, bool animate = true)
		{
			_requestedSceneId = id;
			Hide(animate);
		}
		
		public void Hide(bool animate = true)
		{
			_requestedState = ViewState.IS_HIDDEN;
			// Only the last request counts. An earlier Show that is still running will turn into a
			// Hide when it completes. Already hidden, the hide completes at once, loading a requested
			// scene.
			if(_viewState == ViewState.IN_TRANSITION) { return;}
			if(_viewState == ViewState.IS_HIDDEN) { OnHideComplete(); return;}
			_viewState = ViewState.IN_TRANSITION;
			View[] views = GetComponentsInChildren<View>();
			float totalTimeOut = 0;
			float childHideTime = 0;
			// With animate false, or no Views, totalTimeOut stays 0 and the hide completes after a
			// zero-delay call.
			if(views != null && animate)
			{
				foreach(View view in views)
				{
					childHideTime = view.hideTime;
					totalTimeOut = ((childHideTime > totalTimeOut) ? childHideTime : totalTimeOut);
					view.Hide();
				}
			}
			DOVirtual.DelayedCall(totalTimeOut, OnHideComplete).SetTarget(this);
		}
		
		public void Show(bool animate = true)
		{
			// TypeEffect children restart their delayed typing on every Show call, even one that
			// returns early below.
			foreach(Transform child in transform)
			{
				if(child.GetComponent<TypeEffect>() != null)
				{
					child.GetComponent<TypeEffect>().StartTypeDelay();
				}
			}

			_requestedState = ViewState.IS_SHOWN;
			if(_viewState == ViewState.IN_TRANSITION || _viewState == ViewState.IS_SHOWN) { return;}
			_viewState = ViewState.IN_TRANSITION;
			View[] views = GetComponentsInChildren<View>();
			float totalTimeOut = 0;
			float childShowTime = 0;
			if(views != null && animate)
			{
				foreach(View view in views)
				{
					childShowTime = view.showTime;
					totalTimeOut = ((childShowTime > totalTimeOut) ? childShowTime : totalTimeOut);
					view.Show();
				}
			}
			DOVirtual.DelayedCall(totalTimeOut, ShowComplete).SetTarget(this);
		}
		
		private void ShowComplete()
		{
			_viewState = ViewState.IS_SHOWN;
			// A Hide requested during the show runs now, since the state is no longer in
			// transition.
			if(_requestedState == ViewState.IS_HIDDEN)
			{
				Hide();
			} else if(OnShowComplete != null){
				OnShowComplete();
			}
		}
		
		private void OnHideComplete()
		{
			_viewState = ViewState.IS_HIDDEN;
			if(_requestedState == ViewState.IS_SHOWN)
			{
				Show();
				return;
			}
			// A hide with no scene id just stays hidden; LoadScene is the only place that sets
			// one.
			if(_requestedSceneId != null)
			{
				SceneManager.LoadScene(_requestedSceneId);
			}
		}
		
		void Start () {
			if(showOnStart){
				Show();
			}
		}
		
		/// <summary>
		/// Rewinds only when the view is not hidden, then marks it hidden and drops any pending
		/// completion.
		/// </summary>
		public void Reset()
		{
			if(_viewState != ViewState.IS_HIDDEN){
				Rewind();
			}
		}
		
		void Rewind()
		{
			View[] views = GetComponentsInChildren<View>();
			if(views != null)
			{
				foreach(View view in views)
				{
					view.Rewind();
				}
			}
			_viewState = ViewState.IS_HIDDEN;
			// Both delayed completion calls are created with SetTarget(this), which is why killing
			// this target's tweens stops them.
			this.DOKill();
		}
	}
