using System;
using System.ComponentModel;
using System.Windows.Browser;
using System.Windows.Controls;
using AphroditePiano.Model;

namespace AphroditePiano.Controls
{
    /// <summary>
    /// Plays Sounds/&lt;letter&gt;.mp3, beside the hosting page, when a key of SLKeyBoardModel goes down.
    /// </summary>
    public class SoundManager : UserControl
    {
        private MediaElement media = new MediaElement();

        public SoundManager()
        {
            this.Content = media;
            SLKeyBoardModel.Instance.PropertyChanged += new PropertyChangedEventHandler(KeyBoardModel_PropertyChanged);
        }

        /// <summary>
        /// The volume of the sounds played next; the default is the MediaElement's own, 0.5.
        /// </summary>
        public double SoundVolume
        {
            get { return media.Volume; }
            set { media.Volume = value; }
        }

        void KeyBoardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property names are "IsADown" to "IsZDown": the letter is the third character.
            if (SLKeyBoardModel.Instance.IsDown(e.PropertyName[2]))
            {
                media.Source = new Uri(HtmlPage.Document.DocumentUri, "Sounds/" + e.PropertyName[2] + ".mp3");
                media.Play();
            }
        }
    }
}
