/*
 * A double holder whose setter marks UpToDate; only UpToDate's own setter clears the flag.
 */
namespace Nature
{
	internal struct ValueHolder
	{
		private double m_value;

		internal bool UpToDate { get; set; }
		internal double Value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				UpToDate = true;
			}
		}
	}
}
