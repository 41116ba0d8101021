using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ObroVik.Design
{
    /// <summary>
    /// The OBDELIXNewGuidEditor class is used to create a new GUID on the fly.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXNewGuidEditor : UITypeEditor
    {
        /// <summary>
        /// Called to edit the OfficeTag property.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
        /// <param name="value">An object representing the given value of the property to edit.</param>
        /// <returns>An object that represents the new value of the property.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The developer is always asked first, even without a context. Answering No leaves the
            // tag untouched.
            if (MessageBox.Show("The OfficeTag property is generated automatically and will be used by ObroVik when the command bar control is refreshed. Do you want to change it?", "ObroVik .NET", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Produces a fresh 36-character hyphenated GUID string. The previous tag is
                // replaced entirely, not modified.
                return Guid.NewGuid().ToString();
            }
            return value;
        }
        /// <summary>
        /// Retrieves the editing style of the Edit method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>An UITypeEditorEditStyle value that indicates the style of editor used by EditValue.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The modal style puts an ellipsis button in the grid. It is offered only when a
            // component instance exists.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            else
            {
                return base.GetEditStyle(context);
            }
        }
    }
}
