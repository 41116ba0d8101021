/*
 * Serializes the task pane manager through the CodeDomSerializer registered for its base type,
 * then appends a statement that passes the designed class to the manager's SetOwner method.
 * Deserialization is delegated unchanged.
 */
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.CodeDom;

namespace ObroVik.PP.Design
{
	class OBDELIXPowerPointTaskPanesManagerCodeDomSerializer : CodeDomSerializer
	{
		#region CodeDomSerializer interface
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			System.Type t = typeof(OBDELIXPowerPointTaskPanesManager);
			CodeDomSerializer cSerializer = (CodeDomSerializer)manager.GetSerializer
				(t.BaseType, typeof(CodeDomSerializer));
			return cSerializer.Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			System.Type t = typeof(OBDELIXPowerPointTaskPanesManager);
			CodeDomSerializer cSerializer = (CodeDomSerializer)manager.GetSerializer
				(t.BaseType, typeof(CodeDomSerializer));
			object statements = cSerializer.Serialize(manager, value);
			if (statements is CodeStatementCollection)
			{
				CodeStatementCollection statementsCollection = (CodeStatementCollection)statements;
				CodeExpression expression = SerializeToReferenceExpression(manager, value);
			    // The call is added after all base statements, so SetOwner(this) runs once the
			    // manager's properties have been assigned. It is skipped when no reference
			    // expression can be made for the value.
			    if ((expression != null))
				statementsCollection.Add(
					new CodeMethodInvokeExpression(expression,
					"SetOwner", new CodeThisReferenceExpression()));

			}
			return statements;
		}
		#endregion
	}
}
