/*
 * Rebuilds Source whenever Url changes, loading the bitmap from that URI through BitmapImage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Lansato.Launcher.UI.Controls
{
    /// <summary>
    /// An image shown from the URL in <see cref="Url"/>; an empty URL shows nothing.
    /// </summary>
    public class ImageControl : Image
    {
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register(nameof(Url), typeof(string), typeof(ImageControl), new PropertyMetadata(null, OnUrlChanged));

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        private static void OnUrlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A non-empty string that is not an absolute URI makes the Uri constructor throw
            // inside the property change; null and empty clear the image.
            var url = (string)e.NewValue;
            ((ImageControl)d).Source = string.IsNullOrEmpty(url) ? null : new BitmapImage(new Uri(url));
        }
    }
}
