using System;
using MvvmCross.ViewModels;

namespace MideNex.Core.PresentationHints
{
    /// <summary>
    /// Goes back to the screen of ViewModelType, closing the screens above it.
    /// </summary>
    public class PopToViewModelPresentationHint : MvxPresentationHint
    {
        public const string POPTOVIEWMODELPRESENTATION = "PopToViewModelPresentation";

        public Type ViewModelType { get; set; }
    }
}
