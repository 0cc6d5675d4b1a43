/*
 * Extension methods that start one-shot animations on views and drawables: fades, a centered
 * rotation, a height resize and a translation. The view methods build a view Animation, attach the
 * caller's callback to its AnimationEnd event when one is given, and start it on the view. The
 * drawable fade uses a property animator instead. Height changes go through ResizeAnimation, which
 * rewrites the view's layout height on every frame and requests a new layout.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Animator = Android.Animation.Animator;
using ListViewAndroid = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Way.Xam.Plugin.UIHelpers.Droid
{
	public static class AnimationHelpers
	{
		public static void FadeAlphaIn(this Android.Views.View view, int duration = 1000, int msOffset = 0)
		{
			FadeAlpha(view, duration, msOffset, 0.0f, 1.0f);
		}

		public static void FadeAlphaOut(this Android.Views.View view, int duration = 1000, int msOffset = 0)
		{
			FadeAlpha(view, duration, msOffset, 1.0f, 0.0f);
		}

		/// <summary>
		/// FillAfter keeps the final alpha drawn once the animation ends, so the view does not jump
		/// back to its unanimated look; the view's own Alpha property is not changed.
		/// </summary>
		public static void FadeAlpha(this Android.Views.View view, int duration = 1000, int msOffset = 0, float startValue = 0, float finalValue = 1, Action callbackAfterEnded = null)
		{
			var anim = new AlphaAnimation(startValue, finalValue)
			{
				Duration = duration,
				StartOffset = msOffset,
				RepeatCount = 0,
				FillAfter = true
			};

			if (callbackAfterEnded != null)
			{
				anim.AnimationEnd += (sender, e) =>
				{
					callbackAfterEnded();
				};
			}

			view.StartAnimation(anim);
		}



		public static void FadeAlphaIn(this global::Android.Graphics.Drawables.Drawable view, int duration = 1000)
		{
			FadeAlpha(view, duration, 0.0f, 1.0f);
		}

		public static void FadeAlphaOut(this global::Android.Graphics.Drawables.Drawable view, int duration = 1000)
		{
			FadeAlpha(view, duration, 1.0f, 0.0f);
		}

		/// <summary>
		/// Animates the drawable's "alpha" property through reflection; values from 0 to 1 are
		/// scaled to the 0-255 range the drawable's own alpha setter accepts.
		/// </summary>
		public static void FadeAlpha(this global::Android.Graphics.Drawables.Drawable view, int duration = 1000, float startValue = 0f, float finalValue = 1f)
		{
			// The cast truncates, so a value of 0.5 becomes 127, not 128.
			var animation = ObjectAnimator.OfInt(view, "alpha", (int)(startValue * 255f), (int)(finalValue * 255f));
			animation.SetDuration(duration);
			animation.Start();
		}




		/// <summary>
		/// Rotates from 0 to the given degrees around the view's center; with no FillAfter, the
		/// view is drawn unrotated again when the animation ends.
		/// </summary>
		public static void Rotate(this View view, float rotation, int msOffset = 0, int duration = 1000, Action callbackAfterEnded = null)
		{
			var anim = new RotateAnimation(0, rotation, Dimension.RelativeToSelf, 0.5F, Dimension.RelativeToSelf, 0.5F)
			{
				Duration = duration,
				StartOffset = msOffset,
				Interpolator = new AccelerateDecelerateInterpolator()
			};

			if (callbackAfterEnded != null)
			{
				anim.AnimationEnd += (sender, e) =>
				{
					callbackAfterEnded();
				};
			}

			view.StartAnimation(anim);
		}
		
		/// <summary>
		/// startHeight comes from the caller, not the view. The animation is skipped entirely when
		/// the layout height already equals targetHeight, and then the callback never runs.
		/// </summary>
		public static void AnimateHeight(this View view, int targetHeight, int startHeight, int duration=1000, Action callbackAfterEnded = null)
		{
			if (view.LayoutParameters.Height != targetHeight)
			{
				var anim = new ResizeAnimation(view, targetHeight, startHeight, duration)
				{
					Duration = duration
				};
				if (callbackAfterEnded != null)
				{
					anim.AnimationEnd += (sender, e) =>
					{
						callbackAfterEnded();
					};
				}
				view.StartAnimation(anim);
			}
		}
		

		/// <summary>
		/// Coordinates are pixel offsets from the view's laid-out position. FillAfter keeps the
		/// view drawn at the target, while its layout position stays where it was.
		/// </summary>
		public static void AnimateTranslate(this View view, float originalX, float targetX, float originalY, float targetY, int duration = 1000, int delay = 0, Action callbackAfterEnded = null)
		{
			Animation anim = new TranslateAnimation(originalX, targetX, originalY, targetY)
			{
				Duration = duration,
				FillAfter = true,
				StartOffset = delay
			};
			if (callbackAfterEnded != null)
				anim.AnimationEnd += (sender, e) =>
				{
					callbackAfterEnded();
				};

			view.StartAnimation(anim);
		}
	}

	public class ResizeAnimation : Animation
	{
		View _view;
		int _dif;
		int _startHeight;

		public ResizeAnimation(View view, int targetHeight, int startHeight, int duration= 1000)
		{
			_view = view;
			_dif = targetHeight - startHeight;
			_startHeight = startHeight;
			Duration = duration;
		}

		protected override void ApplyTransformation(float interpolatedTime, Transformation t)
		{
			// Each frame sets the height to the start plus a fraction of the difference: from 100
			// to 300 at interpolated time 0.25 gives 100 + 200 * 0.25 = 150.
			var newHeight = (int)(_startHeight + _dif * interpolatedTime);
			_view.LayoutParameters.Height = newHeight;
			// RequestLayout is needed because changing LayoutParameters alone does not re-measure
			// the view.
			_view.RequestLayout();
		}

		public override void Initialize(int width, int height, int parentWidth, int parentHeight)
		{
			base.Initialize(width, height, parentWidth, parentHeight);
		}

		/// <summary>
		/// Reports that this animation affects the view's bounds, since the height changes on every
		/// frame.
		/// </summary>
		public override bool WillChangeBounds()
		{
			return true;
		}
	}
}
