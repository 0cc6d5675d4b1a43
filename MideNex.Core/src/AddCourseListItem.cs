/*
 * Represents one course row in a search list and lets the member add that course to their own
 * list. The command calls the course service and hides the add button behind a loading indicator
 * while the call runs. Assigning IsAdded then shows the added image on success, or brings the
 * button back on failure, through PostIsAddedUpdate. CanAdd stops the command from running while a
 * request is in progress or once the course has been added.
 */
namespace MideNex
{
    using MideNex.Core.Interfaces;
    using MideNex.Helpers;
    using MideNex.Shared.Interfaces;
    using MideNex.Shared.Interfaces.Services;
    using MideNex.Shared.Models.Course;

    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.IoC;
    using MvvmCross.ViewModels;

    using System;
    using System.Web;

    public class AddCourseListItem : MvxNotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Injected through the constructor, so rows are built by the IoC container or given a
        /// service directly.
        /// </summary>
        private readonly ICourseService _courseService;

        private int _id;

        private string _name;

        private string _city;

        private bool _isAdded;

        private string _addButtonText;

        private bool _showLoadingIndicator;

        /// <summary>
        /// Starts false, so the add button stays hidden until IsAdded is first assigned and
        /// PostIsAddedUpdate sets it.
        /// </summary>
        private bool _showAddButton;

        private bool _showAddedImage;

        private readonly IMvxCommand _addCourseCommand;

        #endregion

        #region Constructor

        public AddCourseListItem(ICourseService courseService)
        {
            _courseService = courseService;
            AddButtonText = "Voeg toe";

            _addCourseCommand = new MvxCommand(
                async () =>
                    {
                        try
                        {
                            // Both the button and the image are hidden first, so only the
                            // indicator shows while the call runs.
                            ShowAddButton = false;
                            ShowAddedImage = false;
                            ShowLoadingIndicator = true;
                            // Sends the member id from settings with this row's Id, so Id must be
                            // set before the command runs.
                            await _courseService.AddCourseToMyCourses(Settings.MemberId, Id);

                            // IsAdded is set before the indicator is cleared, so CanAdd stays
                            // false the whole time and the added image appears through
                            // PostIsAddedUpdate.
                            IsAdded = true;
                            ShowLoadingIndicator = false;
                        }
                        catch (Exception ex)
                        {
                            // On failure the error is logged and an alert naming the course is
                            // shown with an empty callback; setting IsAdded to false then restores
                            // the add button.
                            Mvx.IoCProvider.Resolve<ILogger>()
                               .Error(ex, "AddCourseListItem", "_addCourseCommand");
                            Mvx.IoCProvider.Resolve<IUserInteraction>()
                               .Alert(
                                    $"Het is door een onbekende fout op dit moment niet mogelijk om {Name} toe te voegen aan je banen. Probeer het later nog eens",
                                    async () => { },
                                    "Er is een fout opgetreden",
                                    "OK");

                            ShowLoadingIndicator = false;
                            IsAdded = false;
                        }
                    },
                               CanAdd);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false while a request is loading or after the course is added, which blocks both
        /// the command and the list's ItemSelected from adding twice.
        /// </summary>
        private bool CanAdd()
        {
            return !IsAdded && !ShowLoadingIndicator;
        }

        private void PostIsAddedUpdate()
        {
            // The two flags are set as opposites of IsAdded; the command notification lets
            // bindings read AddCourseCommand again after IsAdded changes.
            ShowAddButton = !IsAdded;
            ShowAddedImage = IsAdded;
            RaisePropertyChanged(() => AddCourseCommand);
        }

        #endregion

        #region Properties

        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => Id);
            }
        }

        public string Name
        {
            // Decodes HTML entities on every read, so a stored "A &amp; B" is shown as "A & B"
            // while the field keeps the encoded text.
            get => HttpUtility.HtmlDecode(_name);
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string City
        {
            get => _city;
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public bool IsAdded
        {
            get => _isAdded;
            set
            {
                // Every assignment, even of the same value, reruns PostIsAddedUpdate and resets
                // the button and image flags.
                _isAdded = value;
                RaisePropertyChanged(() => IsAdded);
                PostIsAddedUpdate();
            }
        }

        public string AddButtonText
        {
            get => _addButtonText;
            set
            {
                _addButtonText = value;
                RaisePropertyChanged(() => AddButtonText);
            }
        }

        public bool ShowLoadingIndicator
        {
            get => _showLoadingIndicator;
            set
            {
                _showLoadingIndicator = value;
                RaisePropertyChanged(() => ShowLoadingIndicator);
            }
        }

        public bool ShowAddButton
        {
            get => _showAddButton;
            set
            {
                _showAddButton = value;
                RaisePropertyChanged(() => ShowAddButton);
            }
        }

        public bool ShowAddedImage
        {
            get => _showAddedImage;
            set
            {
                _showAddedImage = value;
                RaisePropertyChanged(() => ShowAddedImage);
            }
        }

        public IMvxCommand AddCourseCommand => _addCourseCommand;

        #endregion
    }
}
