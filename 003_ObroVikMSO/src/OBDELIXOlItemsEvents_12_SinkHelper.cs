/*
 * Receives the folder-move notifications of IFolderEvents12 from COM and passes each to the
 * wrapper's Process methods with a new OBDELIXCancelEventArgs, then copies Cancel back into the
 * caller's ref flag. Exceptions go to module.DoError, and the COM arguments are released in
 * finally whether processing succeeds or fails.
 */
namespace ObroVik.MSO
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// No automatic class interface is generated, so COM reaches this type only through the
	/// interfaces it implements.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class OBDELIXOlItemsEvents_12_SinkHelper : IFolderEvents12, IDisposable 
	{
		private bool disposed = false;
		private OBDELIXAddinModule module = null;
		private OBDELIXOutlookItemsEvents wrapper = null;
        
		internal OBDELIXOlItemsEvents_12_SinkHelper(OBDELIXAddinModule module, OBDELIXOutlookItemsEvents wrapper)
		{
			this.wrapper = wrapper;
			this.module = module;
		}

		~OBDELIXOlItemsEvents_12_SinkHelper()
		{
			Dispose();
		}

		public void Dispose()
		{
			// This only records disposal. No member shown here reads the flag.
			if(!this.disposed)
			{
				this.disposed = true;
			}
			GC.SuppressFinalize(this);
		}

		void IFolderEvents12.BeforeFolderMove(object moveTo, ref bool cancel)
		{
			try 
			{
				// The incoming cancel value is not passed in, so the caller gets whatever Cancel
				// the wrapper leaves.
				OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs();
				wrapper.ProcessBeforeFolderMove(moveTo, e);
				cancel = e.Cancel;
			}
			catch (Exception ex)
			{
				this.module.DoError(this, OBDELIXExternalException.Wrap(ex));
			}
			finally
			{
				// The release happens after the wrapper returns, so handlers must not keep moveTo
				// beyond the call.
				Globals.ReleaseComObject(moveTo);
			}
		}

		void IFolderEvents12.BeforeItemMove(object item, object moveTo, ref bool cancel)
		{
			try
			{
				OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs();
				wrapper.ProcessBeforeItemMove(item, moveTo, e);
				cancel = e.Cancel;
			}
			catch (Exception ex)
			{
				this.module.DoError(this, OBDELIXExternalException.Wrap(ex));
			}
			finally
			{
				Globals.ReleaseComObject(item);
				Globals.ReleaseComObject(moveTo);
			}
		}
	}
}
