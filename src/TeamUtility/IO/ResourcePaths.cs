/*
 * String constants that name the default configuration resources for the input manager and the
 * input adapter.
 */
namespace TeamUtility.IO
{
	public static class ResourcePaths
	{
		public const string INPUT_MANAGER_DEFAULT_CONFIG = "input_manager_default_config";
		
		public const string INPUT_ADAPTER_DEFAULT_CONFIG = "input_adapter_default_config";
	}
}
