/*
 * Fills the leaderboard and previous-season texts from JSON arrays, one line per entry as rank,
 * nick and rating; for example [{"nick":"a","rating":5}] becomes "1. a 5", and an empty array
 * gives empty text.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardController : MonoBehaviour {

    public Text leaderboardText;
    public Text prevSeasonText;

    public void ParseLeaderboardData(JsonData data) => leaderboardText.text = Lines(data);

    public void ParsePrevSeasonData(JsonData data) => prevSeasonText.text = Lines(data);

    string Lines(JsonData data) {
        List<string> lines = new();
        for (int i = 0; i < data.Count; i++) {
            lines.Add((i + 1) + ". " + data[i]["nick"] + " " + data[i]["rating"]);
        }
        return string.Join("\n", lines);
    }
}
