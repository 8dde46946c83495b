/*
 * Settings of the game's announcement server: url is the base address that Announcement adds the
 * request type to ("1" the JSON config, "2" the announcement text). It points at this machine.
 */
public static class sdk
{
	public static string url = "http://127.0.0.1:8080/announce?type=";
}
