/*
 * Shows a countdown banner for scheduled maintenance. Once ShowMaintenanceLog starts it, the
 * banner slides down into place, then loops: the label slides in from the right, holds, and
 * scrolls off to the left. Update rewrites the countdown text once per clock second while the
 * marquee runs. When the scheduled time is reached, Dispose stops the loop and destroys the
 * banner. Before ShowMaintenanceLog is called, Update does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WizLib;

namespace Wizard
{
	public class MaintenanceBase : MonoBehaviour {
		[SerializeField]
		private UILabel	MaintenanceLabel;
		public bool isMarquee;
		private Vector3 defLabelPos;
		private Coroutine _marqueeCoroutine;

		private System.DateTime _maintenanceTime;
		private int _sec;

		private void Start(){
			defLabelPos =  MaintenanceLabel.transform.localPosition;
			// Parks the banner 100 units above its resting spot so RunMarquee can slide it down to
			// zero.
			this.gameObject.transform.localPosition = Vector3.up * 100;
			MaintenanceLabel.transform.localPosition =  defLabelPos + Vector3.right * 1200f;

		}

		public void Dispose(){
			if(_marqueeCoroutine != null){
				StopCoroutine(_marqueeCoroutine);
				_marqueeCoroutine = null;
			}
			Object.Destroy(this.gameObject);
		}

		public void ShowMaintenanceLog(System.DateTime mente_time){
			_maintenanceTime = mente_time;

			isMarquee = true;
			_marqueeCoroutine = StartCoroutine(RunMarquee());
		}	

		private IEnumerator RunMarquee(){
			// Scroll time grows with label width: a 500-wide label takes 10 seconds to cross.
			float durTime = MaintenanceLabel.localSize.x * 0.02f;
			iTween.MoveTo(gameObject,iTween.Hash("position",Vector3.zero,"time",1f,"islocal",true,"easetype",iTween.EaseType.easeInOutExpo));
			yield return new WaitForSeconds(0.5f);
			while(isMarquee){
				MaintenanceLabel.transform.localPosition = defLabelPos + Vector3.right * 1200f;
				iTween.MoveTo(MaintenanceLabel.gameObject,iTween.Hash("position",new Vector3(20,-20,0),"time",0.5f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
				// Waits for the 0.5-second slide-in plus a 2-second hold before scrolling.
				yield return new WaitForSeconds(2.5f);
				iTween.MoveTo(MaintenanceLabel.gameObject,iTween.Hash("x",-MaintenanceLabel.localSize.x,"time",durTime,"islocal",true,"easetype",iTween.EaseType.linear));
				yield return new WaitForSeconds(durTime);
			}
		}

		private void Update(){
			if(_marqueeCoroutine == null)return;


			System.DateTime _dt = System.DateTime.Now;
			// Rebuilds the text only when the seconds value changes, not every frame.
			if(_dt.Second != _sec)
			{
				System.TimeSpan n_time = _maintenanceTime - _dt;
				if(n_time <= System.TimeSpan.Zero)
				{
					this.Dispose();
				}
				else
				{
					MaintenanceLabel.text = Data.SystemText.Get("System_0024",string.Format("{0}:{1}:{2}",n_time.Hours.ToString("D2"),n_time.Minutes.ToString("D2"),n_time.Seconds.ToString("D2")));
					_sec = _dt.Second;
				}
				
			}
		}



	}
}
