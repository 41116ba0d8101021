/*
 * Edits an image-index property as text in the designer and fills its drop-down with the indexes
 * of an image list. ConvertFrom parses typed text and clamps it to the image list it finds.
 * ConvertTo writes an index back as digits or "(none)". GetStandardValues lists every valid index
 * plus -1. The list is taken from the edited component when it is a command-bar button or ribbon
 * component that has one, and otherwise through the designer host's root component. A negative
 * index stands for no image throughout.
 */
using System;
using System.Windows.Forms;
using System.Web.UI.Design;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// Converts between integer and string (showing images from the ImageList in drop down list)
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class AdvancedImageIndexConverter : ImageIndexConverter
  {
    /// <summary>
    /// Expects a non-null context, because it asks it for the designer host. Non-string input
    /// returns null, and "(none)" or empty text returns -1.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
    {
      if (value is string) 
      {
        if (!Globals.CompareOBDELIXStrings((string)value, "(none)") && (string)value != string.Empty) 
        {
          int contextImageIndex = -1;
          // Text that int.Parse rejects is swallowed, so the index stays -1; for example "abc"
          // gives -1.
          try 
          {
            contextImageIndex = int.Parse((string)value);
          } 
          catch {}
          IDesignerHost designer = context.GetService(typeof(IDesignerHost)) as IDesignerHost;
          if (designer != null) 
          {
            PropertyDescriptorCollection t = TypeDescriptor.GetProperties(designer.RootComponent);
            ImageList imageList = null;
            if (context.Instance is OBDELIXCommandBarButton && (context.Instance as OBDELIXCommandBarButton).ImageList != null)
              imageList = (context.Instance as OBDELIXCommandBarButton).ImageList;
            else if (context.Instance is IADXRibbonComponent && (context.Instance as IADXRibbonComponent).ImageList != null)
              imageList = (context.Instance as IADXRibbonComponent).ImageList;
            else
            {
              // Only the root component's own Images property is tried here, while
              // GetStandardValues also goes on to the root's Parent.
              PropertyDescriptor pi = t.Find("Images", false);
              if (pi != null)
                imageList = (ImageList)pi.GetValue(designer.RootComponent);
            }

            // With no designer host or no image list found, the parsed number is returned
            // unclamped.
            if (imageList != null)
            {
              // Clamps the index into -1..Count-1. With 3 images "7" becomes 2 and "-5" becomes
              // -1, and with an empty list any index of 0 or more becomes -1.
              if (contextImageIndex >= imageList.Images.Count)
                contextImageIndex = imageList.Images.Count - 1;
              else if (contextImageIndex < 0)
                contextImageIndex = - 1;
            }
          }
          return contextImageIndex;
        } 
        else 
        {
          return -1;
        }
      }
      return null;
    }

    /// <summary>
    /// Ignores destinationType. Any int is written as text: 0 or above as its digits, any negative
    /// as "(none)", which ConvertFrom reads back as -1. Any other value gives null.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
    {  
      if (value is int) 
      {
        if ((int)value >= 0) 
        {
          return ((int)value).ToString();
        } 
        else 
        {
          return "(none)";
        }
      }
      return null;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
    {  
      ArrayList values = new ArrayList();
      ImageList imageList = null;
      if (context.Instance != null)
      {
        IDesignerHost designer = context.GetService(typeof(IDesignerHost)) as IDesignerHost;
        if (designer != null) 
        {
          PropertyDescriptorCollection t = TypeDescriptor.GetProperties(designer.RootComponent);

          if (context.Instance is OBDELIXCommandBarButton && (context.Instance as OBDELIXCommandBarButton).ImageList != null)
            imageList = (context.Instance as OBDELIXCommandBarButton).ImageList;
          else if (context.Instance is IADXRibbonComponent && (context.Instance as IADXRibbonComponent).ImageList != null)
            imageList = (context.Instance as IADXRibbonComponent).ImageList;
          else
          {
            PropertyDescriptor pi = t.Find("Images", false);
            if (pi != null)
              imageList = (ImageList)pi.GetValue(designer.RootComponent);
            else
            {
              // As a last resort, the value of the root component's Parent property is read and
              // its Images property is used, if it has one.
              pi = t.Find("Parent", false);
              if (pi != null)
              {
                object parent = pi.GetValue(designer.RootComponent);
                PropertyDescriptorCollection tt = TypeDescriptor.GetProperties(parent);
                pi = tt.Find("Images", false);
                if (pi != null)
                  imageList = (ImageList)pi.GetValue(parent);
              }
            }
          }
        }
      }
      
      if (imageList != null)
      {
        // For example, 3 images give 0, 1 and 2, and then -1 is added as the last entry for no
        // image; with no list found the collection stays empty.
        for (int i = 0; i < imageList.Images.Count; i++) 
        {
          values.Add(i);
        }

        values.Add(-1);
      }

      StandardValuesCollection result = new StandardValuesCollection(values);
      return result;
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
    {
      // Standard values are offered only while an instance is being edited, which matches the
      // instance check in GetStandardValues.
      if (context.Instance != null)
        return true;
      else
        return false;
    }
  }
}
