/*
 * Serializes and deserializes task pane items by delegating to the CodeDomSerializer registered
 * for the base type of the manager class. After serializing, it reorders the generated statements
 * so that the ItemId assignment comes last.
 */
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.CodeDom;
using System;

namespace ObroVik.PP.Design
{
	class OBDELIXPowerPointTaskPanesCollectionItemCodeDomSerializer : CodeDomSerializer
	{
		#region CodeDomSerializer interface
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			Type t = typeof(OBDELIXPowerPointTaskPanesManager);
			CodeDomSerializer cSerializer = (CodeDomSerializer)manager.GetSerializer
				(t.BaseType, typeof(CodeDomSerializer));
			return cSerializer.Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			Type t = typeof(OBDELIXPowerPointTaskPanesManager);
			CodeDomSerializer cSerializer = (CodeDomSerializer)manager.GetSerializer
				(t.BaseType, typeof(CodeDomSerializer));
			object statements = cSerializer.Serialize(manager, value);
			if (statements is CodeStatementCollection)
			{
				CodeStatementCollection statementsCollection = (CodeStatementCollection)statements;
                CodeExpression expression = SerializeToReferenceExpression(manager, value);
				CodeStatement cs = null;
				// find the calling of ItemId
				for (int i = 0; i < statementsCollection.Count; i++)
				{
					if (statementsCollection[i] is CodeAssignStatement)
					{
						CodeExpression cExpr = (statementsCollection[i] as CodeAssignStatement).Left;
						if (cExpr is CodePropertyReferenceExpression)
						{
							CodePropertyReferenceExpression cProp = cExpr as CodePropertyReferenceExpression;
							if (cProp.TargetObject is CodeFieldReferenceExpression)
							{
							    CodeFieldReferenceExpression caller = cProp.TargetObject as CodeFieldReferenceExpression;
								// A statement qualifies only if it assigns a property named
								// ItemId, in any letter case, on a field reference. The loop stops
								// at the first one it finds.
								if (cProp.PropertyName.ToUpper() == "ITEMID")
								{
									cs = statementsCollection[i];
									break;
								}
							}
						}
					}
				}
				if (cs != null)
				{
					// Removing the statement and inserting it at Count appends it: [Caption=,
					// ItemId=, Width=] becomes [Caption=, Width=, ItemId=], so ItemId is set after
					// every other generated statement. With no match the statements keep their
					// order.
					statementsCollection.Remove(cs);
					statementsCollection.Insert(statementsCollection.Count, cs);
				}
			}
			return statements;
		}
		#endregion
	}
}
