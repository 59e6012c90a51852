using System.Xml.Serialization;

namespace Nature
{
	/// <summary>Содержит данные, описывающие фильтр элементов.</summary>
	/// <typeparam name="T">Тип фильтрующей величины</typeparam>
	public class Filter<T>
	{
		/// <summary>Получает или задает отфильтрованное значение.</summary>
		public T Value { get; set; }

		/// <summary>Получает или задает направление фильтрации.</summary>
		public FilterDirection Direction { get; set; }

		/// <summary>Получает признак пустого фильтра.</summary>
		public bool IsEmpty { get { return typeof(T).IsClass && Value == null; } }

		/// <summary>Инициализирует новый экземпляр класса <see cref="Filter{T}"/>.</summary>
		public Filter() { }
	}

	/// <summary>Содержит данные, описывающие фильтр набора элементов.</summary>
	/// <typeparam name="T">Тип фильтрующей величины</typeparam>
	public class ComboFilter<T> : System.Collections.ObjectModel.Collection<T>
	{
		/// <summary>Получает или задает направление фильтрации.</summary>
		public FilterDirection Direction { get; set; }

		/// <summary>Инициализирует новый экземпляр класса <see cref="ComboFilter{T}"/>.</summary>
		public ComboFilter() { }
	}
}
