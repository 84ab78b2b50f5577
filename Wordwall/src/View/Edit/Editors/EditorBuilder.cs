/*
 * Creates a template's content editor and its toolbars by reflection, mapping each template
 * interface type to a view class of the same name minus its first character. Build must run first:
 * it stores the template and resets the counter that CreateToolbar increments to number each
 * toolbar.
 */
using System;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.ContentToolbars;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Editors
{
  static class EditorBuilder
  {
    private static Template lastTemplate;
    static int toolbarIndex;
    
    public static ContentEditor Build( Template template )
    {
      if( template.ContentEditorType == null )
      {
        return null;
      }

      // Drops the interface's leading character, so a type named IListEditor resolves to
      // ListEditor in this namespace.
      string editorTypeName = "MILATOR.Wordwall.View.Edit.Editors." + template.ContentEditorType.Name.Substring( 1 );
      Type editorType = Type.GetType( editorTypeName );
      ContentEditor cBase = (ContentEditor)Activator.CreateInstance( editorType );

      template.ConfigureContentEditor( cBase );
      lastTemplate = template;
      // Set before Initialize, so toolbars created during it use this template and count from
      // zero.
      toolbarIndex = 0;
      cBase.Initialize();
      return cBase;
    }

    public static UserControl CreateToolbar( IContentEditor parent, Type toolbarInterfaceType )
    {
      if( toolbarInterfaceType == null )
      {
        return null;
      }
      if( lastTemplate == null )
      {
        throw new InvalidOperationException( "must call Build before this method is used" );
      }

      string toolbarTypeName = "MILATOR.Wordwall.View.Edit.Editors.Toolbars." + toolbarInterfaceType.Name.Substring( 1 );
      Type toolbarType = Type.GetType( toolbarTypeName );
      UserControl ucBase = (UserControl)Activator.CreateInstance( toolbarType );

      ((IContentToolbar)ucBase).ParentEditor = parent;
      lastTemplate.ConfigureContentToolbar( (IContentToolbar)ucBase, toolbarIndex++ );

      return ucBase;
    }
  }
}
