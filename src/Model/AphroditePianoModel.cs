/*
 * Holds one shared instance of the music list. The static constructor creates that instance before
 * Instance is first read. MainPage replaces the list after parsing the XML and binds its grid to
 * it.
 */
using System.Collections.Generic;
using SilverlightCairngorm.Model;
using AphroditePiano.VO;

namespace AphroditePiano.Model
{
    public class AphroditePianoModel : ModelLocator
    {
        private static readonly AphroditePianoModel _instance;

        /// <summary>
        /// 类单实例。
        /// </summary>
        public static AphroditePianoModel Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 静态构造函数在使用该类的第一次实例化或静态属性时被调用。
        /// 这个方法被用于初始化单实例。
        /// </summary>
        static AphroditePianoModel()
        {
            _instance = new AphroditePianoModel();
        }

		/// <summary>
		/// Starts empty, so reads before the XML has loaded get an empty list rather than null. The
		/// setter swaps the reference and raises no change notification.
		/// </summary>
		private List<MusicVO> _musicList = new List<MusicVO>();
        private AphroditePianoModel()
        {
        }
		public List<MusicVO> musicList
		{
			get
			{
				return _musicList;
			}
			set
			{
				_musicList = value;
			}
		}

		
    }
}
