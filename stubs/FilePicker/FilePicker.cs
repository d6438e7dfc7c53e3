// Stand-in for the file-picker plug-in's FilePicker: the path of the file the player last chose,
// which the host's `file` command sets.
public static class FilePicker
{
	public static string selectedFile;
}
