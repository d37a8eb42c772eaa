using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Documents;


namespace SmartAudio.Talledex.Controls
{
    public class ImageCombobox : ComboBox
    {
        /// <summary>
        /// Taken from the template part named "ContentSite"; stays null with a template that lacks
        /// it, and then images are never shown.
        /// </summary>
        private ContentPresenter _contentPresenter;
        /// <summary>
        /// Images are matched to items by index: the image at position i shows when item i is
        /// selected.
        /// </summary>
        private List<Image> _images;

        public ImageCombobox()
        {
            _images = new List<Image>();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal 
        /// processes (such as a rebuilding layout pass) call System.Windows.Controls.Control.ApplyTemplate().
        /// In simplest terms, this means the method is called just before a UI element displays in an application. 
        /// For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();


            ControlTemplate ct = this.Template;
            // FindName works only once the template has been applied, which is why the lookup
            // happens here and not in the constructor.
            _contentPresenter = ct.FindName("ContentSite", this) as ContentPresenter;

            // Sets the image order when we draw for the first time.
            if ((this.SelectedIndex != -1) && (this.SelectedIndex < _images.Count) && (_contentPresenter != null))
            {
                _contentPresenter.Content = _images[SelectedIndex];
            }

        }

        /// <summary>
        /// Original documenteation: 
        /// Raises the System.Windows.Controls.Primitives.Selector.SelectionChanged routed event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {

            base.OnSelectionChanged(e);

            // Indexes with no image, or no selection (-1), leave whatever content the presenter
            // already shows.
            if ((this.SelectedIndex != -1) && (this.SelectedIndex < _images.Count) && (_contentPresenter != null))
            {
                _contentPresenter.Content = _images[SelectedIndex];
            }


        }

        /// <summary>
        /// Adds an image to the collection.
        /// </summary>
        /// <param name="Image"></param>
        public void AddImage(Image Image)
        {
            // Adding an image does not update the content already shown; the change appears on the
            // next selection change or template apply.
            this._images.Add(Image);
        }

    }
}
