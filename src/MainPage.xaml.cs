/*
 * Hosts the piano page: letter keys on the keyboard set or clear per-letter flags in the shared
 * SLKeyBoardModel, and the sliders pass speed and volume on to the players. On load it downloads
 * Music/Music.xml, parses each music element into a MusicVO, stores the list in
 * AphroditePianoModel and binds the grid to it. Picking a grid row shows that piece's title and
 * its key text as lyrics and hands it to xIndication. The Play and Stop buttons start and stop
 * autoPlay on the selected piece.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using System.Windows.Browser;
using System.Xml;
using System.Xml.Linq;
using agTweener;
using System.Windows.Printing;
using AphroditePiano.VO;
using AphroditePiano.Model;
using AphroditePiano.Controls;

namespace AphroditePiano
{
	public partial class MainPage : UserControl
	{
		/// <summary>
		/// Created with the page, but only added to LayoutRoot once the music list has loaded.
		/// </summary>
		private AutoPlayManager autoPlay = new AutoPlayManager();
		public MainPage()
		{
			InitializeComponent();
			this.Loaded += new RoutedEventHandler(MainPage_Loaded);
		}

		void MainPage_Loaded(object sender, RoutedEventArgs e)
		{
			// The key handlers are on this page, so they only fire for key events that reach the
			// page through the visual tree.
			this.KeyDown += new KeyEventHandler(KeyBoard_KeyDown);
			this.KeyUp += new KeyEventHandler(KeyBoard_KeyUp);

			this.PlaySpeedSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(PlaySpeedSlider_ValueChanged);
			this.SoundVolumeSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SoundVolumeSlider_ValueChanged);


			WebClient clientData = new WebClient();
			// The relative path is resolved against the hosting page's URI, so a page at
			// /site/index.html reads /site/Music/Music.xml.
			clientData.DownloadStringAsync(new Uri(HtmlPage.Document.DocumentUri, "Music/Music.xml"));
			clientData.DownloadStringCompleted += new DownloadStringCompletedEventHandler(clientData_DownloadStringCompleted);
		}

		void SoundVolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			soundManager.SoundVolume = e.NewValue;
		}
		/// <summary>
		/// The same speed value goes to both autoPlay and xIndication, so neither gets a value the
		/// other does not.
		/// </summary>
		void PlaySpeedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			autoPlay.PlaySpeed = e.NewValue;
			xIndication.PlaySpeed = e.NewValue;
		}
		void KeyBoard_KeyUp(object sender, KeyEventArgs e)
		{
			// Each letter A to Z clears its own Is?Down flag in the shared model; every other key
			// is ignored.
			switch (e.Key)
			{
				case Key.A:
					SLKeyBoardModel.Instance.IsADown = false;
					break;
				case Key.B:
					SLKeyBoardModel.Instance.IsBDown = false;
					break;
				case Key.C:
					SLKeyBoardModel.Instance.IsCDown = false;
					break;
				case Key.D:
					SLKeyBoardModel.Instance.IsDDown = false;
					break;

				case Key.E:
					SLKeyBoardModel.Instance.IsEDown = false;
					break;
				case Key.F:
					SLKeyBoardModel.Instance.IsFDown = false;
					break;
				case Key.G:
					SLKeyBoardModel.Instance.IsGDown = false;
					break;
				case Key.H:
					SLKeyBoardModel.Instance.IsHDown = false;
					break;

				case Key.I:
					SLKeyBoardModel.Instance.IsIDown = false;
					break;
				case Key.J:
					SLKeyBoardModel.Instance.IsJDown = false;
					break;
				case Key.K:
					SLKeyBoardModel.Instance.IsKDown = false;
					break;
				case Key.L:
					SLKeyBoardModel.Instance.IsLDown = false;
					break;

				case Key.M:
					SLKeyBoardModel.Instance.IsMDown = false;
					break;
				case Key.N:
					SLKeyBoardModel.Instance.IsNDown = false;
					break;
				case Key.O:
					SLKeyBoardModel.Instance.IsODown = false;
					break;
				case Key.P:
					SLKeyBoardModel.Instance.IsPDown = false;
					break;

				case Key.Q:
					SLKeyBoardModel.Instance.IsQDown = false;
					break;
				case Key.R:
					SLKeyBoardModel.Instance.IsRDown = false;
					break;
				case Key.S:
					SLKeyBoardModel.Instance.IsSDown = false;
					break;
				case Key.T:
					SLKeyBoardModel.Instance.IsTDown = false;
					break;

				case Key.U:
					SLKeyBoardModel.Instance.IsUDown = false;
					break;
				case Key.V:
					SLKeyBoardModel.Instance.IsVDown = false;
					break; 
				case Key.W:
					SLKeyBoardModel.Instance.IsWDown = false;
					break;
				case Key.X:
					SLKeyBoardModel.Instance.IsXDown = false;
					break;

				case Key.Y:
					SLKeyBoardModel.Instance.IsYDown = false;
					break;
				case Key.Z:
					SLKeyBoardModel.Instance.IsZDown = false;
					break;

				default:
					break;
			}
		}
		void KeyBoard_KeyDown(object sender, KeyEventArgs e)
		{
			// Mirror of KeyBoard_KeyUp: each letter A to Z sets its own flag to true, and every
			// other key is ignored.
			switch (e.Key)
			{
				case Key.A:
					SLKeyBoardModel.Instance.IsADown = true;
					break;
				case Key.B:
					SLKeyBoardModel.Instance.IsBDown = true;
					break;
				case Key.C:
					SLKeyBoardModel.Instance.IsCDown = true;
					break;
				case Key.D:
					SLKeyBoardModel.Instance.IsDDown = true;
					break;

				case Key.E:
					SLKeyBoardModel.Instance.IsEDown = true;
					break;
				case Key.F:
					SLKeyBoardModel.Instance.IsFDown = true;
					break;
				case Key.G:
					SLKeyBoardModel.Instance.IsGDown = true;
					break;
				case Key.H:
					SLKeyBoardModel.Instance.IsHDown = true;
					break;

				case Key.I:
					SLKeyBoardModel.Instance.IsIDown = true;
					break;
				case Key.J:
					SLKeyBoardModel.Instance.IsJDown = true;
					break;
				case Key.K:
					SLKeyBoardModel.Instance.IsKDown = true;
					break;
				case Key.L:
					SLKeyBoardModel.Instance.IsLDown = true;
					break;

				case Key.M:
					SLKeyBoardModel.Instance.IsMDown = true;
					break;
				case Key.N:
					SLKeyBoardModel.Instance.IsNDown = true;
					break;
				case Key.O:
					SLKeyBoardModel.Instance.IsODown = true;
					break;
				case Key.P:
					SLKeyBoardModel.Instance.IsPDown = true;
					break;

				case Key.Q:
					SLKeyBoardModel.Instance.IsQDown = true;
					break;
				case Key.R:
					SLKeyBoardModel.Instance.IsRDown = true;
					break;
				case Key.S:
					SLKeyBoardModel.Instance.IsSDown = true;
					break;
				case Key.T:
					SLKeyBoardModel.Instance.IsTDown = true;
					break;

				case Key.U:
					SLKeyBoardModel.Instance.IsUDown = true;
					break;
				case Key.V:
					SLKeyBoardModel.Instance.IsVDown = true;
					break;
				case Key.W:
					SLKeyBoardModel.Instance.IsWDown = true;
					break;
				case Key.X:
					SLKeyBoardModel.Instance.IsXDown = true;
					break;

				case Key.Y:
					SLKeyBoardModel.Instance.IsYDown = true;
					break;
				case Key.Z:
					SLKeyBoardModel.Instance.IsZDown = true;
					break;

				default:
					break;
			}
		}
		private void clientData_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
		{
			//把xml资料读入共享模型是内

			XmlReader reader = System.Xml.XmlReader.Create(new StringReader(e.Result));
			System.Xml.Linq.XDocument xDoc = System.Xml.Linq.XDocument.Load(reader);

			// Every music element at any depth becomes one MusicVO. Title and Level come from
			// attributes and PassKey is the element's text. A missing title or level attribute
			// throws a NullReferenceException here, and a level that is not an integer throws a
			// FormatException.
			AphroditePianoModel.Instance.musicList =
						(from music in xDoc.Descendants("music")
						 select new MusicVO
						 {
							 Title = music.Attribute("title").Value,
							 PassKey = music.Value,
							 Level = int.Parse(music.Attribute("level").Value),
						 }).ToList<MusicVO>();

			// autoPlay only enters the visual tree after the list exists, so Play cannot run
			// before there is data.
			LayoutRoot.Children.Add(autoPlay);

			xDataGrid.ItemsSource = AphroditePianoModel.Instance.musicList;

			// With an empty list the viewer keeps its XAML content until a row is selected.
			if (AphroditePianoModel.Instance.musicList.Count > 0)
			{
				SetViewer(AphroditePianoModel.Instance.musicList[0]);
			}
			//selection 改变后改音乐
			xDataGrid.SelectionChanged += new SelectionChangedEventHandler(xDataGrid_SelectionChanged);

			// The Play and Stop buttons are only wired once the data is loaded.
			BtnPlay.MouseLeftButtonUp += new MouseButtonEventHandler(BtnPlay_MouseLeftButtonUp);
			BtnStop.MouseLeftButtonUp += new MouseButtonEventHandler(BtnStop_MouseLeftButtonUp);
		}

		void BtnStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			autoPlay.StopMusic();
		}
		void BtnPlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// With no row selected, Play does nothing.
			if (this.xDataGrid.SelectedItem != null)
			{
				autoPlay.PlayMusic(this.xDataGrid.SelectedItem as MusicVO);
			}
		}
		void xDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.xDataGrid.SelectedItem != null)
			{
				SetViewer(this.xDataGrid.SelectedItem as MusicVO);
			}
		}
		private void SetViewer(MusicVO music)
		{
			// Scrolls the lyric back to the top before the text is replaced, so a new piece does
			// not open at the previous scroll position.
			this.xScrollViewer.ScrollToVerticalOffset(0);
			this.txtMusicTitle.Text = music.Title;

			this.txtLyric.Text = convert2Lyric(music.PassKey);

			this.xIndication.musicVO = music;
		}
		/// <summary>
		/// Turns key text into lyric lines. Spaces, newlines and tabs are removed first, so only
		/// "|" starts a new line. Commas then become spaces and "&amp;" is dropped. For example,
		/// "1,3&amp;|3,1&amp;|5,1" becomes "1 3", "3 1" and "5 1" on three lines.
		/// </summary>
		private string convert2Lyric(string keys)
		{
			//1,3&|3,1&|3,1&|3,1&|3,3&|5,1&|3,3&|4,11&|3,1&|3,1&|2,3&|1,1|1,1|1,1|1,1|1,3|2,1|3,3&|4,3&|5,3&|4,1&|3,1
			keys = keys.Replace(" ", string.Empty);
			keys = keys.Replace("\n", string.Empty);
			keys = keys.Replace("\t", string.Empty);
			keys = keys.Replace("|", "\n");
			keys = keys.Replace(",", " ");
			keys = keys.Replace("&", string.Empty);

			return keys;
		}

	}
}
