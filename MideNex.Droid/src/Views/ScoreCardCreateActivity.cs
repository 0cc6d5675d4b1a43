using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.ViewModels.Golf;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// Setting up a new scorecard: date, markers, qualifying and remarks. The date button opens the
    /// date picker, whose choice goes to SetDateCommand; on cancel the date stays as it is.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScoreCardCreateActivity : BaseActivity<ScoreCardCreateViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_scorecard_create);
            SetupToolbar(true);
            SetupStatusBar();

            FindViewById<CustomButton>(Resource.Id.dateButton).Click += async (sender, e) =>
            {
                var result = await UserDialogs.Instance.DatePromptAsync(new DatePromptConfig
                {
                    OkText = ViewModel.DateButtonChoose,
                    CancelText = ViewModel.DateButtonCancel,
                    SelectedDate = ViewModel.Date
                });
                if (result.Ok)
                    ViewModel.SetDateCommand.Execute(result.SelectedDate);
            };
        }
    }
}
