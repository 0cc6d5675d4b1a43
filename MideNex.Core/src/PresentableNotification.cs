/*
 * Wraps a Notification model for display, copying its fields into change-notifying properties. For
 * timeline likes, it also parses the JSON content into a typed object. The owning view model
 * assigns the default and secondary async commands and their labels afterwards. The Select
 * commands check CanExecute and pass this instance as the parameter, and the button colors are
 * worked out on read from whether a secondary command exists and from the notification type.
 */
using System;
using System.Drawing;

using Newtonsoft.Json;

using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models.Notification;

using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace MideNex
{
    public class PresentableNotification : MvxNotifyPropertyChanged
    {
        private string _text;
        private int _id;
        private int _referenceId;
        private NotificationType _type;
        private DateTime _date;
        private object _content;

        public PresentableNotification(Notification notification)
        {
            Date = notification.Date;
            Id = notification.Id;
            ReferenceId = notification.ReferenceId;
            Text = notification.Text;
            Type = notification.Type;

            // Only TimelineLike content is parsed; every other type leaves Content null.
            if(notification.Type == NotificationType.TimelineLike)
            {
                try
                {
                    Content = JsonConvert.DeserializeObject<TimelineLikeNotificationContent>(notification.Content);
                }
                catch(Exception ex)
                {
                    // Malformed JSON is logged through the IoC-resolved ILogger and Content stays
                    // null, so bad content does not stop construction.
                    MvxSingleton<MvvmCross.IoC.IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(ex, nameof(PresentableNotification), "ctor");
                }
            }
        }
        
        public string Text
        {
            get { return _text; }
            set { _text = value; RaisePropertyChanged(() => Text); }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged(() => Id); }

        }

        public int ReferenceId
        {
            get { return _referenceId; }
            set { _referenceId = value; RaisePropertyChanged(() => ReferenceId); }
        }

        public NotificationType Type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged(() => Type); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; RaisePropertyChanged(() => Date); }
        }

        public object Content
        {
            get { return _content; }
            set { _content = value; RaisePropertyChanged(() => Content); }
        }

        /// <summary>
        /// Each read builds a new MvxCommand, so a binding that reads it once keeps that instance.
        /// DefaultCommand is looked up at execution time, so assigning it later still takes effect.
        /// </summary>
        public IMvxCommand SelectDefaultCommand => new MvxCommand(() =>
        {
            if (DefaultCommand != null && DefaultCommand.CanExecute())
            {
                DefaultCommand.Execute(this);
            }
        });

        /// <summary>
        /// Green when a secondary action exists and the type is not Award or TimelineItem; blue
        /// otherwise.
        /// </summary>
        public Color DefaultCommandColor
        {
            get
            {
                if(SecondaryCommand != null && Type != NotificationType.Award && Type != NotificationType.TimelineItem)
                {
                    return Colors.SecondaryGreen;
                }
                else
                {
                    return Colors.SecondaryBlue;
                }
            }
        }

        /// <summary>
        /// Uses the same test as DefaultCommandColor, so a notification with two actions pairs
        /// green with red and a single action stays blue. Neither color raises a change
        /// notification when SecondaryCommand or Type changes.
        /// </summary>
        public Color SecondaryCommandColor
        {
            get
            {
                if (SecondaryCommand != null && Type != NotificationType.Award && Type != NotificationType.TimelineItem)
                {
                    return Colors.PrimaryRed;
                }
                else
                {
                    return Colors.SecondaryBlue;
                }
            }
        }

        /// <summary>
        /// Runs the secondary command only when present and executable.
        /// </summary>
        public IMvxCommand SelectSecondaryCommand => new MvxCommand(() =>
        {
            if (SecondaryCommand != null && SecondaryCommand.CanExecute())
            {
                SecondaryCommand.Execute(this);
            }
        });

        /// <summary>
        /// Plain auto-properties without change notification; assignments made after the view binds
        /// are not announced.
        /// </summary>
        public MvxAsyncCommand<PresentableNotification> DefaultCommand { get; set; }
        public MvxAsyncCommand<PresentableNotification> SecondaryCommand { get; set; }
        public string DefaultCommandLabel { get; set; }
        public string SecondaryCommandLabel { get; set; }
    }
}
