/*
 * Adds per-property validation to ReactiveUI objects through IDataErrorInfo. AddValidationRule
 * compiles a property-access expression, takes the property name from it, and stores a closure
 * that reads the current value and runs the validator. WPF then asks the indexer for a property
 * name and receives that closure's message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using ReactiveUI;

namespace Lansato.Launcher.Installer.Framework
{
	public class ValidatedReactiveObject : ReactiveObject, IValitated, IDataErrorInfo
	{
		public Dictionary<string, Func<string>> Validators { get; set; }

		public ValidatedReactiveObject()
		{
			Validators = new Dictionary<string, Func<string>>();
		}

		public string Error
		{
			get { return null; }
		}

		/// <summary>
		/// A property with no registered rule throws KeyNotFoundException here.
		/// </summary>
		public string this[string columnName] {
			get
			{
                return Validators[columnName].Invoke();
			}
		}
	}

	public static class ValidatonMixins
	{
		public static void AddValidationRule<TObj, TRet>(this TObj obj,
                                                        Expression<Func<TObj, TRet>> property,
                                                        Func<TRet, string> validateFn)
			where TObj : IValitated
		{
			Func<TObj, TRet> getValueFn = property.Compile();
			var propertyName = SimpleExpressionToPropertyName(property);

			if (obj.Validators == null)
				obj.Validators = new Dictionary<string, Func<string>>();

			// Dictionary.Add throws on a second rule for the same property. The closure captures
			// obj, so the value is read at validation time.
			obj.Validators.Add(propertyName, () => validateFn(getValueFn(obj)));
		}

		/// <summary>
		/// For x =&gt; x.Name this returns "Name", and x =&gt; x.A.B throws ArgumentException. A
		/// static member has a null Expression, and the resulting NullReferenceException becomes
		/// ArgumentException. A non-member body returns null.
		/// </summary>
		static string SimpleExpressionToPropertyName<TObj, TRet>(Expression<Func<TObj, TRet>> Property)
		{
			try
			{
				var member = Property.Body as MemberExpression;

				if (member != null && member.Expression.NodeType != ExpressionType.Parameter)
					throw new ArgumentException("Property expression must be of the form 'x => x.SomeProperty'");

				return member?.Member.Name;
			}
			catch (NullReferenceException)
			{
				throw new ArgumentException("Property expression must be of the form 'x => x.SomeProperty'");
			}
		}
	}
}
