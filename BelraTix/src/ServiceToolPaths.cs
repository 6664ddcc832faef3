using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Win32;
using DSMUtilities;

namespace BelraTix
{
	/// <summary>
	/// Contains a collection of ServiceToolPath objects
	/// </summary>
	public class ServiceToolPaths
	{
		#region Fields

		/// <summary>
		/// The collection of ServiceToolPath objects
		/// </summary>
		private List<ServiceToolPath> _paths;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public ServiceToolPaths( )
		{
			_paths = new List<ServiceToolPath>( );
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds a ServiceToolPath to the collection
		/// </summary>
		/// <param name="name">The name of the ServiceTool</param>
		/// <param name="launchPath">The launch path of the ServiceTool</param>
		/// <param name="installationURL">The installation URL of the ServiceTool</param>
		/// <param name="enabled">True if the ServiceTool is enabled, false if it is disabled</param>
		/// <param name="setup">True if the technician is setup to use the ServiceTool, false otherwise</param>
		public void Add( string name, string launchPath, string installationURL, bool enabled, bool setup )
		{
			ServiceToolPath stp = new ServiceToolPath( );

			stp.Name = name;
			stp.LaunchPath = launchPath;
			stp.InstallationURL = installationURL;
			stp.Enabled = enabled;
			stp.Setup = setup;

			_paths.Add( stp );
		}

		/// <summary>
		/// Adds the specified ServiceToolPath
		/// </summary>
		/// <param name="stp">The ServiceToolPath to add</param>
		public void Add( ServiceToolPath stp )
		{
			_paths.Add( stp );
		}

		/// <summary>
		/// Gets the launch path for the specified ServiceTool
		/// </summary>
		/// <param name="name">The name of the ServiceTool</param>
		/// <returns>The launch path of the specified ServiceTool</returns>
		public string GetLaunchPath( string name )
		{
			return GetSTPByName( name ).LaunchPath;
		}

		/// <summary>
		/// Gets the installation URL for the specified ServiceTool
		/// </summary>
		/// <param name="name">The name of the ServiceTool</param>
		/// <returns>The installation URL of the specified ServiceTool</returns>
		public string GetInstallationURL( string name )
		{
			return GetSTPByName( name ).InstallationURL;
		}

		/// <summary>
		/// Gets whether the specified ServiceTool is setup to use
		/// </summary>
		/// <param name="name">The name of the ServiceTool</param>
		/// <returns>True if the technician is set up to use the ServiceTool, false otherwise</returns>
		public bool IsServiceToolSetup( string name )
		{
			return GetSTPByName( name ).Setup;
		}

		/// <summary>
		/// Gets whether the specified ServiceTool is enabled
		/// </summary>
		/// <param name="name">The name of the ServiceTool</param>
		/// <returns>True if the ServiceTool is enabled, false if it is disabled</returns>
		public bool IsEnabled( string name )
		{
			return GetSTPByName( name ).Enabled;
		}

		/// <summary>
		/// Populates the object's collection using the service tool installation paths
		/// from the installation utility and assumes that all service tools are enabled
		/// </summary>
		private void PopulateFromInstallationPaths( )
		{
			Hashtable installPaths = Utilities.GetServiceToolInstallPaths( );

			if( installPaths != null )
			{
				foreach( string key in installPaths.Keys )
					Add( key, "", installPaths[key].ToString( ), true, false );
			}
			else
			{
				ErrorLog.WriteToErrorLog( "Unable to find install.bat." );
				// Exits the whole process with code 0 when the install script yields no paths, so
				// callers of Get never see an empty collection from this cause.
				Environment.Exit( 0 );
			}
		}
	
		/// <summary>
		/// Gets a ServiceToolPath by name
		/// </summary>
		/// <param name="name">The name of the ServiceTool</param>
		/// <returns>The ServiceToolPath with the specified name, null if not found</returns>
		public ServiceToolPath GetSTPByName( string name )
		{
			ServiceToolPath stpToReturn = null;

			foreach( ServiceToolPath stp in _paths )
			{
				// Exact, case-sensitive match, unlike the loaders, and the first match wins. The
				// getters above dereference the result directly, so an unknown name throws
				// NullReferenceException.
				if( stp.Name == name )
				{
					stpToReturn = stp;
					break;
				}
			}

			return stpToReturn;
		}

		/// <summary>
		/// Gets all of the ServiceToolPaths from the installation
		/// utility, the registry, and the user DRM file
		/// </summary>
		/// <param name="technicianID">The technician's badge ID</param>
		/// <returns>The ServiceToolPaths collection created by all of the methods in the function</returns>
		public static ServiceToolPaths Get( string technicianID )
		{
			ServiceToolPaths paths = new ServiceToolPaths( );

			paths.PopulateFromInstallationPaths( );
			// Must run after PopulateFromInstallationPaths: registry values only overwrite launch
			// paths of tools already in the list, and names missing from the install script are
			// ignored.
			paths.UpdateLaunchPathsFromRegistry( );
			// Runs last so Setup flags land on the full list; it only ever sets Setup to true, so
			// tools absent from the DRM list keep the false given at population.
			paths.UpdateSetupStatusFromDRM( technicianID );

			return paths;
		}

		/// <summary>
		/// Updates the launch path values from the registry to the paths returned
		/// from the installation utility in this object
		/// </summary>
		private void UpdateLaunchPathsFromRegistry( )
		{
			RegistryKey regKey;

			// Check the technician specific service tool keys
			if( ( regKey = Registry.CurrentUser.OpenSubKey( "Software\\Synerex Toledo\\ServiceTools" +
				( Utilities.ConfigurationData.IsFTBuild ? "FT" : "" ) ) ) != null )
			{
				foreach( string st in regKey.GetValueNames( ) )
				{
					for( int i = 0; i < _paths.Count; i++ )
					{
						// Names are compared case-insensitively, so "Lars" in the registry matches
						// "LARS" from the install script. A duplicate name in the list gets the
						// same path on every matching entry.
						if( _paths[i].Name.ToUpper( ) == st.ToUpper( ) )
							_paths[i].LaunchPath = regKey.GetValue( st ).ToString( );
					}
				}
				regKey.Close( );
			}

			// Check the HKEY_CURRENT_USER for the generic LARS II key
			if( ( regKey = Registry.CurrentUser.OpenSubKey( "Software\\Synerex Toledo\\ServiceTools" ) ) != null )
			{
				foreach( string st in regKey.GetValueNames( ) )
				{
					for( int i = 0; i < _paths.Count; i++ )
					{
						// Only the "LARS II" value is applied from this key, matched
						// case-insensitively against tool names. Running inside the value-name
						// loop repeats the same assignment once per value, leaving the result
						// unchanged.
						if( _paths[i].Name.ToUpper( ) == "LARS II" )
						{
							if( regKey.GetValue( "LARS II" ) != null )
							{
								_paths[i].LaunchPath = regKey.GetValue( "LARS II" ).ToString( );
							}
						}
					}
				}
				regKey.Close( );
			}
		}

		/// <summary>
		/// Updates the setup status of the ServiceTools based on the given technician's DRM file
		/// </summary>
		/// <param name="technicianID">The technician's DRM ID</param>
		private void UpdateSetupStatusFromDRM( string technicianID )
		{
			List<string> myServiceTools = Utilities.GetServiceToolsFromUserDRM( technicianID );

			if( myServiceTools != null )
			{
				foreach( string myServiceTool in myServiceTools )
				{
					for( int i = 0; i < _paths.Count; i++ )
					{
						// Case-insensitive, like the registry match; a null DRM list leaves every
						// Setup flag as it was.
						if( _paths[i].Name.ToUpper( ) == myServiceTool.ToUpper( ) )
							_paths[i].Setup = true;
					}
				}
			}
		}

		public List<string> GetServiceToolNames()
		{
			List<string> stNames = null;

			// Returns null, not an empty list, when the collection is empty; callers must check
			// for null.
			if( _paths.Count > 0 )
			{
				stNames = new List<string>( );

				foreach( ServiceToolPath stp in _paths )
					stNames.Add( stp.Name );
			}

			return stNames;
		}

		public List<string> GetSetupServiceToolNames()
		{
			List<string> stNames = null;

			if( _paths.Count > 0 )
			{
				stNames = new List<string>( );

				foreach( ServiceToolPath stp in _paths )
					if( stp.Setup )
						stNames.Add( stp.Name );
			}

			return stNames;
		}

		public ServiceToolPaths GetInstalledServiceTools()
		{
			ServiceToolPaths installedSTs = null;
			
			// Null when empty, matching the other name-list methods.
			if( _paths.Count > 0 )
			{
				installedSTs = new ServiceToolPaths();
				
				foreach( ServiceToolPath stp in _paths )
					if( stp.Setup && stp.InstallationURL != null && stp.InstallationURL != "" )
						installedSTs.Add( stp );
			}

			return installedSTs;
		}

		#endregion
	}

	public class ServiceToolPath
	{
		public string Name = "";
		public string LaunchPath = "";
		public string InstallationURL = "";
		public bool Enabled = true;
		public bool Setup = false;
	}
}
