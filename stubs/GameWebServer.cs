// Stand-in for the game's web server at WWWTemplete.url: it keeps the quest videos that players uploaded
// and answers each quest's latest one.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class GameWebServer
{
	public class QuestVideo
	{
		public string QuestId, VideoId, UserId;
	}

	public readonly List<QuestVideo> Videos = new List<QuestVideo>();

	public static GameWebServer Serve()
	{
		GameWebServer server = new GameWebServer();
		Host.Serve(WWWTemplete.url, server.Handle);
		return server;
	}

	public KeyValuePair<int, string> Handle(string path, Dictionary<string, string> form)
	{
		if (path == "jalmevio_everyplay/create")
		{
			Videos.Add(new QuestVideo { QuestId = form["quest_id"], VideoId = form["video_id"], UserId = form["user_id"] });
			return Answer(200, new { result = "ok" });
		}
		const string questVideo = "jalmevio_everyplay/quest_video?quest_id=";
		if (path.StartsWith(questVideo))
		{
			QuestVideo latest = Videos.LastOrDefault(v => v.QuestId == path.Substring(questVideo.Length));
			return Answer(200, latest == null ? (object)new { result = new { } } : new { result = new { video_id = latest.VideoId } });
		}
		return Answer(404, new { error = "not found" });
	}

	private static KeyValuePair<int, string> Answer(int status, object body)
	{
		return new KeyValuePair<int, string>(status, JsonSerializer.Serialize(body));
	}
}
