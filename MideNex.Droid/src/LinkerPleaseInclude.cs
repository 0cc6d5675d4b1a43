/*
 * Holds methods that touch properties, events and constructors that MvvmCross data binding reaches
 * only through reflection. This gives the Xamarin linker direct uses to see, so it keeps those
 * members in a linked build. The handler bodies are not meant as behavior; what counts is that
 * each member appears in compiled code.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using Android.App;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;

namespace MideNex.Droid
{
    public class LinkerPleaseInclude
    {
        public void Include(Button button)
        {
            // Subscribing to Click and reading and writing Text references the event and the
            // property that a binding looks up by name.
            button.Click += (s, e) => { button.Text = button.Text + ""; };
        }

        public void Include(CheckBox checkBox)
        {
            checkBox.CheckedChange += (sender, args) => { checkBox.Checked = !checkBox.Checked; };
        }

        public void Include(Switch @switch)
        {
            @switch.CheckedChange += (sender, args) => { @switch.Checked = !@switch.Checked; };
        }

        public void Include(Android.Views.View view)
        {
            view.Click += (s, e) => { view.ContentDescription = view.ContentDescription + ""; };
        }

        public void Include(TextView text)
        {
            text.AfterTextChanged += (sender, args) => { text.Text = text.Text + ""; };
            // Hint is touched outside the handler so that its getter and setter are referenced as
            // well as Text and AfterTextChanged.
            text.Hint = text.Hint + "";
        }

        public void Include(CheckedTextView text)
        {
            text.AfterTextChanged += (sender, args) => { text.Text = text.Text + ""; };
            text.Hint = text.Hint + "";
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (sender, args) => { cb.Checked = !cb.Checked; };
        }

        public void Include(SeekBar sb)
        {
            // The increment only gives the Progress getter and setter a use.
            sb.ProgressChanged += (sender, args) => { sb.Progress = sb.Progress + 1; };
        }

        public void Include(RadioGroup radioGroup)
        {
            // Passing args.CheckedId references the event argument's property along with Check.
            radioGroup.CheckedChange += (sender, args) => { radioGroup.Check(args.CheckedId); };
        }

        public void Include(RadioButton radioButton)
        {
            radioButton.CheckedChange += (sender, args) => { radioButton.Checked = args.IsChecked; };
        }

        public void Include(RatingBar ratingBar)
        {
            ratingBar.RatingBarChange += (sender, args) => { ratingBar.Rating = 0f + ratingBar.Rating; };
        }

        public void Include(Activity act)
        {
            act.Title = act.Title + "";
        }

        public void Include(INotifyCollectionChanged changed)
        {
            changed.CollectionChanged += (s, e) =>
            {
                // Formatting all five event argument properties references each getter; the result
                // is discarded.
                var test = string.Format("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex);
            };
        }

        public void Include(ICommand command)
        {
            // Calling CanExecute and Execute with null references both interface methods along
            // with the event.
            command.CanExecuteChanged += (s, e) => { if (command.CanExecute(null)) command.Execute(null); };
        }

        public void Include(MvxPropertyInjector injector)
        {
            // Assigning to the parameter references the parameterless constructor; the new
            // instance is not used.
            injector = new MvxPropertyInjector();
        }

        public void Include(INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (sender, e) =>
            {
                var test = e.PropertyName;
            };
        }

        public void Include(MvxTaskBasedBindingContext context)
        {
            // Both Dispose and the parameterless constructor get a reference here.
            context.Dispose();
            var cont = new MvxTaskBasedBindingContext();
            cont.Dispose();
        }

        public void Include(MvxNavigationService service, IMvxViewModelLoader loader)
        {
            // Only the constructor needs a reference, so null for the first argument is enough.
            service = new MvxNavigationService(null, loader);
        }

        public void Include(ConsoleColor color)
        {
            Console.Write("");
            Console.WriteLine("");
            // Reading ForegroundColor and assigning several values references its getter, its
            // setter and those enum members.
            color = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Red;
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.ForegroundColor = ConsoleColor.Magenta;
            Console.ForegroundColor = ConsoleColor.White;
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.ForegroundColor = ConsoleColor.DarkGray;
        }

        public void Include(RecyclerView.ViewHolder vh, MvxRecyclerView list)
        {
            // Empty handlers suffice, because the subscription alone references the Click and
            // LongClick events.
            vh.ItemView.Click += (sender, args) => { };
            vh.ItemView.LongClick += (sender, args) => { };
            list.ItemsSource = null;
            list.Click += (sender, args) => { };
        }

        public void Include(MvxGridView grid)
        {
            grid.NumColumns = 4;
        }

        public void Include(GradientDrawable gradient, LinearLayout layout)
        {
            // Assigning the drawable references the Background setter.
            layout.Background = gradient;
        }
    }
}
