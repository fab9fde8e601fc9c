using System;

namespace MELMERO.EPCIS
{
	public class QUERYVocabularyType
	{
		private string _Name = string.Empty;
		private string _URI = String.Empty;

		public String Name
		{
			get
			{
				return _Name;
			}
		}

		public String URI
		{
			get
			{
				return _URI;
			}
		}

		/// <summary>
		/// Создание экземпляра класса
		/// </summary>
		/// <param name="Name">Название типа</param>
		/// <param name="URI">Уникальный идентификатор</param>
		public QUERYVocabularyType(
			String Name
			, String URI
			)
		{
			_Name = Name;
			_URI = URI;
		}
	}
}
