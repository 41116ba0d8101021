/*
 * Provides a ProgId editor whose PropertyName is "FormClassName" and two CodeDom serializers for
 * generated designer code. Both serializers fetch, from the serialization manager, the serializer
 * registered for OBDELIXOlFormsManager's base type, pass deserialization to it unchanged, and
 * post-process what it serializes. The forms manager serializer appends a SetOwner(this) call on
 * the component, and the collection item serializer moves the first ItemID property assignment to
 * the end of the statements.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using EnvDTE;
using ObroVik.Extensions.Design;

#endregion

namespace ObroVik.OL.Design{
	#region OBDELIXOlProgIdEditor
	public class OBDELIXOlProgIdEditor : OBDELIXProgIdEditor {
		public override string PropertyName() {
			return "FormClassName";
		}
	}
	#endregion

#region OBDELIXOlSerializers
	#region OBDELIXOlFormsManagerCodeDomSerializer
	public class OBDELIXOlFormsManagerCodeDomSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer {
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {
			Type typeFormsManager = typeof(OBDELIXOlFormsManager);
			// The lookup uses OBDELIXOlFormsManager.BaseType, not OBDELIXOlFormsManager itself.
			CodeDomSerializer baseSerializer = 
				(CodeDomSerializer)manager.GetSerializer(typeFormsManager.BaseType, typeof(CodeDomSerializer));
			return baseSerializer.Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value) {
			Type typeFormsManager = typeof(OBDELIXOlFormsManager);
			CodeDomSerializer baseSerializer = 
				(CodeDomSerializer)manager.GetSerializer(typeFormsManager.BaseType, typeof(CodeDomSerializer));
			object codeObject = baseSerializer.Serialize(manager, value);
			// Only a CodeStatementCollection is post-processed; any other result, including null,
			// is returned unchanged.
			if(codeObject is System.CodeDom.CodeStatementCollection) {
				System.CodeDom.CodeStatementCollection c = (System.CodeDom.CodeStatementCollection)codeObject;

				// When a reference expression exists, the SetOwner(this) call is appended after
				// every statement the base serializer produced; CodeStatementCollection.Add wraps
				// the expression in a statement.
				System.CodeDom.CodeExpression exp = base.SerializeToReferenceExpression(manager, value);
				if(exp != null)
                    c.Add(new System.CodeDom.CodeMethodInvokeExpression(exp, "SetOwner", new System.CodeDom.CodeThisReferenceExpression()));
			}
			return codeObject;
		}
	}
	#endregion//class OBDELIXOlFormsManagerCodeDomSerializer

	#region OBDELIXOlFormsCollectionItemCodeDomSerializer
	public class OBDELIXOlFormsCollectionItemCodeDomSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer {
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {
			Type typeFormsManager = typeof(OBDELIXOlFormsManager);
			// Items are serialized with the same base-type serializer as the forms manager, not
			// one looked up for the item's own type.
			CodeDomSerializer baseSerializer = 
				(CodeDomSerializer)manager.GetSerializer(typeFormsManager.BaseType, typeof(CodeDomSerializer));
			return baseSerializer.Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value) {
			Type typeFormsManager = typeof(OBDELIXOlFormsManager);
			CodeDomSerializer baseSerializer = 
				(CodeDomSerializer)manager.GetSerializer(typeFormsManager.BaseType, typeof(CodeDomSerializer));
			object codeObject = baseSerializer.Serialize(manager, value);
			if(codeObject is System.CodeDom.CodeStatementCollection){
				System.CodeDom.CodeStatementCollection c = (System.CodeDom.CodeStatementCollection)codeObject;

				System.CodeDom.CodeExpression cm = base.SerializeToReferenceExpression(manager, value);
				System.CodeDom.CodeStatement cs = null;
				// Finds the first assignment shaped like field.Property = ..., whose property name
				// upper-cases to "ITEMID"; later matches stay where they are.
				for(int i = 0; i < c.Count; i++){
					if(c[i] is System.CodeDom.CodeAssignStatement){
						System.CodeDom.CodeExpression v1 = ((System.CodeDom.CodeAssignStatement)c[i]).Left;
						if(v1 is System.CodeDom.CodePropertyReferenceExpression){
							System.CodeDom.CodePropertyReferenceExpression p = ((System.CodeDom.CodePropertyReferenceExpression)v1);
							if((p.TargetObject is System.CodeDom.CodeFieldReferenceExpression)){
								System.CodeDom.CodeFieldReferenceExpression r = ((System.CodeDom.CodeFieldReferenceExpression)p.TargetObject);
								if(p.PropertyName.ToUpper() == "ITEMID") {
									cs = c[i];
									break;
								}
							}
						}
					}
				}
				// Removing and re-inserting at c.Count moves the statement to the end, so ItemID
				// is assigned last. Example: [X = a, ItemID = b, Y = c] becomes [X = a, Y = c,
				// ItemID = b].
				if(cs != null) {
					c.Remove(cs);
					c.Insert(c.Count, cs);
				}
			}
			return codeObject;
		}
	}
	#endregion//class OBDELIXOlFormsCollectionItemCodeDomSerializer
#endregion//OBDELIXOlSerializers
}
