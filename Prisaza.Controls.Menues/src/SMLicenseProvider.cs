/*
 * Supplies licenses to the component licensing system. GetLicense picks a key string, IsKeyValid
 * maps it to a LicenseType, and SMLicense carries both. At design time the key comes from the
 * machine registry, with "freeware" as the fallback, and paid tiers are saved into the license
 * context. At run time the key is read first from a .licenses resource embedded in a loaded
 * assembly, then from the registry, then "freeware". IsKeyValid stores the tier in the shared
 * field mLicenseType, so each SMLicense must be built right after the IsKeyValid call for its own
 * key.
 */
namespace Prisaza.Controls.Menues
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Reflection.Emit;
	using System.Resources;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Security;
	using System.Security.Permissions; 
	using System.Collections;
	using Microsoft.Win32;

	public class SMLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Written only by IsKeyValid and read just after it; holds NotSet until the first
		/// validation.
		/// </summary>
		LicenseType mLicenseType = LicenseType.NotSet;

		public SMLicenseProvider()
		{
		}

		/// <summary>
		/// At run time a license is always returned, because freeware validates. At design time the
		/// result is null when the registry key fails validation, and also for any other usage
		/// mode.
		/// </summary>
		public override License GetLicense(LicenseContext pContext, Type pType, object pInstance, 
			bool pboolAllowExceptions)
		{
			SMLicense objLicense = null;

			if (pContext.UsageMode == LicenseUsageMode.Designtime)
			{
				string strLicenseKey = RegKeyGet();
				// A missing registry value becomes freeware, but a present value that fails
				// validation gives no license at design time.
				if (strLicenseKey == null) strLicenseKey = "freeware";
				if (strLicenseKey != null && IsKeyValid(strLicenseKey))
				{
					objLicense = new SMLicense(strLicenseKey, mLicenseType);
					// Trial and freeware keys are not saved, so at run time those tiers come from
					// the registry or the freeware fallback.
					if (mLicenseType != LicenseType.Trial && mLicenseType != LicenseType.Freeware)
					{
						pContext.SetSavedLicenseKey(pType, strLicenseKey);
					}
				}
			}
			else	if (pContext.UsageMode == LicenseUsageMode.Runtime)
			{
				string strLicenseKey = GetSavedLicenseKey(pType);
				if ( strLicenseKey != null && IsKeyValid(strLicenseKey))
				{
					objLicense = new SMLicense(strLicenseKey,mLicenseType);
				} 
				else
				{
					strLicenseKey = RegKeyGet();
					if(strLicenseKey == null || !IsKeyValid(strLicenseKey)) 
					{
						// A missing or failing registry key degrades to freeware.
						strLicenseKey = "freeware";
					} 
					// The repeated IsKeyValid call sets mLicenseType for whichever key was finally
					// chosen, including the freeware fallback.
					if( strLicenseKey != null && IsKeyValid(strLicenseKey) )
					{
						objLicense = new SMLicense(strLicenseKey,mLicenseType);
					}
				}
			}

			return objLicense;
		}

		/// <summary>
		/// Returns false only when the trial branch cannot parse its stamp; every other key returns
		/// true, and unknown keys map to Freeware.
		/// </summary>
		private bool IsKeyValid(string licenseKey)
		{
			bool result = true;
			switch (licenseKey)
			{				
				case "freeware":
					mLicenseType  = LicenseType.Freeware;
					break;
				case "00000000000":
					// Trial validity depends on a date stored under the current-config hive;
					// without that subkey the key counts as freeware.
					RegistryKey rk = Registry.CurrentConfig.OpenSubKey("WMSM");
					if (rk == null)
					{
						mLicenseType = LicenseType.Freeware;
						break;
					}
					DateTime dateLimit;
					try
					{
						dateLimit = Convert.ToDateTime(rk.GetValue("stamp"));
					}
					catch
					{
						// An unreadable stamp is the one case that makes a key invalid.
						rk.Close();
						mLicenseType = LicenseType.Freeware;
						result = false;
						break;
					}
					// If the system date is before expireation date the user is allowed
					// to test the TRIAL version.
					if (dateLimit < DateTime.Now ||
						dateLimit > DateTime.Now.AddMonths(1).AddDays(7) )
					{
						// Reached when the stamp has passed or lies more than one month and seven
						// days ahead: a stamp 20 days ahead stays Trial, while one 40 days ahead
						// falls here.
						rk.Close();
						mLicenseType = LicenseType.Freeware;
						break;
					}
					rk.Close();
					mLicenseType  = LicenseType.Trial;
					break;
				case "23202000311":
					mLicenseType  = LicenseType.Professional;
					 break;
				case "22202000312":
					mLicenseType  = LicenseType.Server5;
					break;
				case "21202000313":
					mLicenseType  = LicenseType.Server10;
					break;
				case "12102000314":
					mLicenseType  = LicenseType.Server20;
					break;
				case "11102000315":
					mLicenseType  = LicenseType.ServerMore;
					break;
				case "23202000320":
					mLicenseType  = LicenseType.Distributable;
					break;
				case "55302000330":
					mLicenseType  = LicenseType.Developer1;
					break;
				case "44402000331":
					mLicenseType  = LicenseType.Developer5;
					break;
				case "54302000340":
					mLicenseType  = LicenseType.Enterprise;
					break;
				// Unknown keys still validate, so they yield a Freeware license rather than none.
				default:
					mLicenseType = LicenseType.Freeware;
					break;
			}

			return result;
		}

		/// <summary>
		/// Returns null when the subkey or its licenseKey value is absent.
		/// </summary>
		private string RegKeyGet()
		{
			string licenseKey = null;

			RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\syvivik");
			if (rk != null)
			{
				licenseKey = (string)rk.GetValue("licenseKey");
				rk.Close();
			}

			return licenseKey;
		}
		/// <summary>
		/// Only the first loaded assembly with a matching resource is read, even if it holds no key
		/// for this type. The key is looked up by assembly-qualified name, then by the first entry
		/// whose name starts with the type's full name.
		/// </summary>
		private string GetSavedLicenseKey(Type pType)
		{
			Hashtable objHashtable = null;
			Assembly[] asmAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			string strResouceName = "";
			int iiLoop = 0;
			Assembly asmLoop;
			Stream objStream;

			for (iiLoop = 0; iiLoop  < asmAssemblies.Length; iiLoop ++)
			{
				asmLoop = asmAssemblies[iiLoop];
				// Dynamic assemblies are skipped because they have no file to derive a resource
				// name from.
				if (asmLoop is AssemblyBuilder) continue;
				// Search for the manifest resource
				strResouceName = GetLocalPath(asmLoop.EscapedCodeBase);
				strResouceName = new FileInfo(strResouceName).Name;
				// Turns an upper-case extension such as "Site.DLL" into "Site.dll", so the name
				// matches "Site.dll.licenses"; other casing is left to the case-insensitive retry.
				strResouceName = strResouceName.Replace("DLL","dll");
				objStream = asmLoop.GetManifestResourceStream(strResouceName + ".licenses");
				if (objStream == null)
				{
					objStream = GetManifestResourceStream(asmLoop, strResouceName + ".licenses");
				}
				if (objStream != null)
				{
					objHashtable = Deserialize(objStream, strResouceName.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
					objStream.Close();
					objStream = null;
					break;
				}
			}
			if (objHashtable == null) return null;
			string strLicenseKey = (string)objHashtable[pType.AssemblyQualifiedName];
			if (strLicenseKey == null)
			{

				foreach (string strLicense in objHashtable.Keys)
				{
					string strLicenseName = pType.FullName;
					if (strLicense.IndexOf(strLicenseName) == 0)
					{
						strLicenseKey = (string)objHashtable[strLicense];
						break;
					}
				}
			}

			return strLicenseKey;
		}

		string GetLocalPath(string pstrFileName)
		{
			Uri objUri = new Uri(pstrFileName, true);
			// Appending Fragment keeps any '#' part of the path that Uri parsing split off.
			return objUri.LocalPath + objUri.Fragment;
		} 

		/// <summary>
		/// Falls back to the requested name when no resource matches, so the result can be null.
		/// </summary>
		Stream GetManifestResourceStream(Assembly pasmSatellite, string pstrName)
		{
			CompareInfo objCompareInfo = CultureInfo.InvariantCulture.CompareInfo;
			string[] astrNames = pasmSatellite.GetManifestResourceNames();
			foreach (string strName in astrNames)
			{
				if (objCompareInfo.Compare(strName, pstrName, CompareOptions.IgnoreCase) == 0) 
				{
					pstrName = strName;
					break;
				}
			}
			return pasmSatellite.GetManifestResourceStream(pstrName);
		}

		/// <summary>
		/// Expects an object array whose first element equals the upper-cased resource name and
		/// whose second is the key table; anything else gives null.
		/// </summary>
		Hashtable Deserialize(Stream pStream, string pstrEmbeddedLicenseName)
		{
			IFormatter objFormatter = new BinaryFormatter();
			objFormatter.Binder = new LicenseSerializationBinder();
			object objHashtable;
			// Deserialize the header information
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
			try
			{
				objHashtable = objFormatter.Deserialize(pStream);
			}
			finally
			{
				SecurityPermission.RevertAssert();
				SecurityPermission.RevertPermitOnly();
			}
			if (objHashtable is object[])
			{
				object[] aobjHashtable = (object[]) objHashtable;
				if (aobjHashtable[0] is string && (string)aobjHashtable[0] == pstrEmbeddedLicenseName)
				{
					return (Hashtable)aobjHashtable[1];
				}
			}
			return null;
		}

		sealed class LicenseSerializationBinder : SerializationBinder
		{
			/// <summary>
			/// Admits only core-library types: object arrays, strings, System.Collections types and
			/// comparers. Any other type throws, and the exception leaves GetLicense.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type objType = Type.GetType(typeName + ", " + assemblyName, false);
				if (objType != null && objType.Assembly == typeof(object).Assembly &&
					(objType == typeof(object[]) || objType == typeof(string) ||
					 objType.Namespace == "System.Collections" ||
					 typeof(IComparer).IsAssignableFrom(objType) ||
					 typeof(IEqualityComparer).IsAssignableFrom(objType)))
				{
					return objType;
				}
				throw new SerializationException("Unexpected type in license resource: " + typeName);
			}
		}
	}
	/// <summary>
	/// Pairs the key with the tier that was chosen for it; Dispose has nothing to release.
	/// </summary>
	public class SMLicense : License
	{
		string licenseKey; 
		LicenseType licenseType;

		public SMLicense(string licenseKey, LicenseType licenseType) { 
			this.licenseKey = licenseKey; 
			this.licenseType = licenseType;
		} 

		public override string LicenseKey{ get { return licenseKey; }} 

		public LicenseType LicenseType{ get { return licenseType; }} 
		public override void Dispose() {
		}
	}
}
