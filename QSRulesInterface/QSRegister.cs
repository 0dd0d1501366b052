/*
 * Fetches the session's Register object once at construction, then reads its Number and ID through
 * QSSession.Get, unboxing each as int.
 */
namespace QSRulesInterface
{
	public class QSRegister
	{
		private object oregister;
		public QSSession thisQS;

		public QSRegister(QSSession qs)
		{
			this.thisQS = qs;
			this.oregister = QSSession.Get(qs.Session, "Register", null);
		}

		public int Number
		{
			get
			{
				return (int) QSSession.Get(this.oregister, "Number", null);
			}
		}

		public int RegisterID
		{
			get
			{
				return (int) QSSession.Get(this.oregister, "ID", null);
			}
		}
	}
}
