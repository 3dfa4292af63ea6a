/*
 * Plays a song's comma-separated PassKey as a timed stream of IndicationKey prompts added to
 * xGrid. The start click splits the keys, rewinds keyIndex and starts gapTimer. Each gap tick
 * shows one prompt, and a "|" entry hands control to paragraphTimer for one longer pause.
 * Assigning musicVO stops both timers and rewinds, while PlaySpeed shortens both intervals.
 */
using AphroditePiano.Controls;
using AphroditePiano.VO;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace AphroditePiano
{
    public partial class Indication : UserControl
    {
        /// <summary>
        /// Set only by the musicVO change callback; the start click does nothing while it is null.
        /// </summary>
        private MusicVO music;
        public static readonly DependencyProperty musicVOProperty = DependencyProperty.Register("musicVO",typeof(MusicVO),typeof(Indication),new PropertyMetadata(null,OnmusicVOChanged));

        public MusicVO musicVO
        {
            get { return (MusicVO)GetValue(musicVOProperty); }
            set { SetValue(musicVOProperty, value); }
        }


        private static void OnmusicVOChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Indication).OnmusicVOChanged(e);

        }
        protected virtual void OnmusicVOChanged(DependencyPropertyChangedEventArgs e)
        {
            // "Stop" has no storyboard, so entering it undoes "Start" and makes BtnStart visible
            // again.
            VisualStateManager.GoToState(this, "Stop", true);
            music = e.NewValue as MusicVO;
            gapTimer.Stop();
            paragraphTimer.Stop();
            keyIndex = 0;
        }


        /// <summary>
        /// The pause at a phrase mark is twice the gap between keys, and OnPlaySpeedChanged keeps
        /// that ratio.
        /// </summary>
        public TimeSpan gapTimeSpan = TimeSpan.FromSeconds(0.4);
        public TimeSpan paragraphTimeSpan = TimeSpan.FromSeconds(0.8);
        public DispatcherTimer gapTimer = new DispatcherTimer();
        public DispatcherTimer paragraphTimer = new DispatcherTimer();
        /// <summary>
        /// Index of the next entry in keys for gapTimer_Tick to handle.
        /// </summary>
        public int keyIndex = 0;
        public string[] keys;
        public Indication()
        {
            InitializeComponent();

            this.BtnStart.Click += OnBtnStartClick;

            gapTimer.Tick += new EventHandler(gapTimer_Tick);
            paragraphTimer.Tick += new EventHandler(paragraphTimer_Tick);
        }

        public static readonly DependencyProperty PlaySpeedProperty =
                           DependencyProperty.Register(
                               "PlaySpeed", // name of the custom property
                               typeof(double), // type of the custom property
                               typeof(Indication), // type of the current class
                               new PropertyMetadata(0.0, OnPlaySpeedChanged));

        public double PlaySpeed
        {
            set
            {
                this.SetValue(PlaySpeedProperty, value);
            }
            get
            {
                return (double)this.GetValue(PlaySpeedProperty);
            }
        }

        private static void OnPlaySpeedChanged(DependencyObject d,
                                           DependencyPropertyChangedEventArgs e)
        {
            // Call a non-static method:
            ((Indication)d).OnPlaySpeedChanged(e);
        }
        protected virtual void OnPlaySpeedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Speed is subtracted from the 0.4 s base. For example, PlaySpeed 0.1 gives a 0.3 s
            // gap and a 0.6 s pause. The new intervals apply to timers that are already running.
            double gapSeconds = 0.4 - ((double)e.NewValue);
            gapTimeSpan = TimeSpan.FromSeconds(gapSeconds);
            paragraphTimeSpan = TimeSpan.FromSeconds(gapSeconds * 2);

            gapTimer.Interval = gapTimeSpan;
            paragraphTimer.Interval = paragraphTimeSpan;
        }

        void paragraphTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the pause last exactly one interval before key prompts resume.
            paragraphTimer.Stop();
            gapTimer.Start();
        }
       
        void gapTimer_Tick(object sender, EventArgs e)
        {
            // Entries up to the second-to-last are handled. For example, "A,|,B," splits into four
            // entries: indexes 0 to 2 play, and reaching index 3 ends playback.
            if (keyIndex < keys.Length-1)
            {
                if (keys[keyIndex]!="|")
                {
                    // Any "&" is removed from the entry before it is displayed.
                    string k = keys[keyIndex].Replace("&", string.Empty);
                    IndicationKey ik = new IndicationKey();
                    ik.setTxt(k);
                    ik.HorizontalAlignment = HorizontalAlignment.Right;
                    ik.VerticalAlignment = VerticalAlignment.Center;
                    this.xGrid.Children.Add(ik);
                    ik.run();
                }
                else
                {
                    // A phrase mark shows no prompt. The index still advances below, so key
                    // prompts resume with the entry after the mark.
                    gapTimer.Stop();
                    paragraphTimer.Start();
                }
                keyIndex++;
            }
            else
            {
                // Going back to "Stop" shows BtnStart again, so the same song can be replayed.
                VisualStateManager.GoToState(this, "Stop", true);
                gapTimer.Stop();
                paragraphTimer.Stop();
                keyIndex = 0;
            }
        }
        private void OnBtnStartClick(object sender, RoutedEventArgs e)
        {
            if (music!=null)
            {
                VisualStateManager.GoToState(this, "Start", true);
                keyIndex = 0;
                // Reapplied because the public interval fields can be changed without going
                // through PlaySpeed.
                gapTimer.Interval = gapTimeSpan;
                paragraphTimer.Interval = paragraphTimeSpan;
                keys = music.PassKey.Split(',');
                gapTimer.Start();
            }

        }
    }
}
