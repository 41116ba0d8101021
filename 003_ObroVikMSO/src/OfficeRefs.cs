/*
 * Declares the callback signatures for command bar button clicks, combo box changes and command
 * bar updates, and an internal late-bound COM interface whose two notifications each receive the
 * task pane instance involved. The attributes fix how arguments cross the COM boundary: controls
 * go as interface pointers, and the click handler's bool is marked In and Out so a value it writes
 * is marshalled back to the caller.
 */
namespace ObroVik.MSO
	{

	#region _CommandBarButtonEvents_ClickEventHandler 

	/// <summary>
	/// Delegate for CommandBarButton Click event handler. 
	/// </summary>
	public delegate void _CommandBarButtonEvents_ClickEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ICommandBarButton Ctrl, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool CancelDefault);
	
	#endregion

	#region _CommandBarComboBoxEvents_ChangeEventHandler 

	/// <summary>
	/// Delegate for CommandBarComboBox Change event handler. 
	/// </summary>
	public delegate void _CommandBarComboBoxEvents_ChangeEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ICommandBarComboBox Ctrl);
	
	#endregion

	#region _CommandBarsEvents_OnUpdateEventHandler 

	/// <summary>
	/// Delegate for CommandBars OnUpdate event handler. 
	/// </summary>
	public delegate void _CommandBarsEvents_OnUpdateEventHandler();
	
	#endregion
	/// <summary>
	/// Imported over IDispatch, so members are reached by dispatch id rather than by their order
	/// here; ComVisible(false) hides this declaration from COM.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("000C033C-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.ComVisible(false)]
	internal interface _CustomTaskPaneEvents
	{
		/// <summary>
		/// Bound to DispId 1; PreserveSig keeps the void signature as written instead of wrapping a
		/// returned HRESULT.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		void VisibleStateChange([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);

		/// <summary>
		/// Bound to DispId 2, with the same marshalling as the first notification.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		void DockPositionStateChange([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);
	}
}
