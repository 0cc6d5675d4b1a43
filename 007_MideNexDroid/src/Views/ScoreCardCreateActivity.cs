using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MideNex.ViewModels.Golf;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// Setting up a new scorecard: date, markers, qualifying and remarks. The date button opens a
    /// date picker whose choice goes to SetDateCommand.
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

            FindViewById<CustomButton>(Resource.Id.dateButton).Click += (sender, e) =>
            {
                var date = ViewModel.Date;
                // The picker counts months from 0.
                new DatePickerDialog(this, (s, args) => ViewModel.SetDateCommand.Execute(args.Date), date.Year, date.Month - 1, date.Day).Show();
            };
        }
    }
}
