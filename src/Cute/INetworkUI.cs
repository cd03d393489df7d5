/*
 * The screen side of the network layer, set by the game (Wizard.NetworkUI): the loading spinner,
 * the request kept for a retry, and the popups for time-outs, HTTP errors and server result codes.
 */
namespace Cute
{
	public interface INetworkUI
	{
		bool IsKeepLastRequest();
		void SetKeepLastRequest(bool flag);
		void StartLoading(bool notEditor = false);
		void StopLoading();
		void GoToMypage();
		void SoftwareRest();
		void OpenGoToTitleErrorPopUp(string title, string message, string errorCode = "");
		void OpenCloseOnlyErrorPopUp(int resultCode);
		void OpenAccountBlockErrorPopUp(int resultCode);
		void OpenOtherServerErrorPopUp(int resultCode);
		void OpenGotoStoreErrorPopup();
		void OpenRetryFailErrorPopup();
		void OpenTimeOutErrorPopUp();
		void OpenHttpStatusErrorPopUp();
		void OpenResourceVersionUpPopUp();
		void OpenSessionErrorPopUp();
		bool isCloseDialogGroupError(int resultCode);
		void OpenAllMaintenancePopUp(int resultCode, string endTime);
		void OpenStrictServerErrorPopUp(int resultCode);
		void OpenEachFunctionMaintenancePopUp(int resultCode);
		void OpenSocialServiceNoResponseErrorPopup();
	}
}
