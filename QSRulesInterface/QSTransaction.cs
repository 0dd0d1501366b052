/*
 * Typed wrappers over the transaction, customer and configuration objects the host hands over.
 * Each property reads through QSSession.Get by late binding at every access, so nothing is cached
 * and each read shows the host object's state at that moment. Values go through Convert, so a null
 * host value gives 0 or "" instead of throwing.
 */
using System;

namespace QSRulesInterface
{
	public enum TransactionTypeEnum
	{
		Sales = 1,
		Layaway = 2,
		WorkOrder = 3,
		BackOrder = 4
	}

	public class QSTransaction
	{
		private object otransaction;

		public QSTransaction(object transaction)
		{
			this.otransaction = transaction;
		}

		public TransactionTypeEnum TransactionType
		{
			get
			{
				// The cast does no range check, so a host value such as 0, which the tests pass to
				// Process, becomes an unnamed TransactionTypeEnum value instead of an error.
				return (TransactionTypeEnum) Convert.ToInt32(QSSession.Get(this.otransaction, "TransactionType", null));
			}
		}

		public decimal TotalPurchased
		{
			get
			{
				return Convert.ToDecimal(QSSession.Get(this.otransaction, "TotalPurchased", null));
			}
		}

		public int TransactionNumber
		{
			get
			{
				return Convert.ToInt32(QSSession.Get(this.otransaction, "TransactionNumber", null));
			}
		}

		public QSCustomer Customer
		{
			get
			{
				// Each read gives a new wrapper, so setting EmailAddress on it writes straight to
				// the host's customer object.
				return new QSCustomer(QSSession.Get(this.otransaction, "Customer", null));
			}
		}
	}

	public class QSCustomer
	{
		private object ocustomer;

		public QSCustomer(object customer)
		{
			this.ocustomer = customer;
		}

		public int CustomerID
		{
			get
			{
				return Convert.ToInt32(QSSession.Get(this.ocustomer, "CustomerID", null));
			}
		}

		public string EmailAddress
		{
			get
			{
				return Convert.ToString(QSSession.Get(this.ocustomer, "EmailAddress", null));
			}
			set
			{
				// Writes by late binding to the host's EmailAddress property; QSSession.Get only
				// reads, so the setter calls InvokeMember itself.
				this.ocustomer.GetType().InvokeMember("EmailAddress", System.Reflection.BindingFlags.SetProperty, null, this.ocustomer, new object[] { value });
			}
		}
	}

	public class QSConfiguration
	{
		private object oconfiguration;

		public QSConfiguration(object configuration)
		{
			this.oconfiguration = configuration;
		}

		public string storeName
		{
			get
			{
				return Convert.ToString(QSSession.Get(this.oconfiguration, "StoreName", null));
			}
		}
	}
}
