/*
 * Keeps four brace-wrapped GUID strings as static fields, each named after a kind of project item.
 */
namespace ObroVik.OL {
	internal class ProjectItemKinds {
		public static string PhysicalFile = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";
		public static string PhysicalFolder = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}";
		public static string VirtualFolder = "{6BB5F8F0-4483-11D3-8BCF-00C04F8EC28C}";
		public static string Subproject = "{EA6618E8-6E24-4528-94BE-6889FE16485C}";
	}
}
