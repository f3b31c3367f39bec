/*
 * Reads a title string and a number from JSON through MiniJSON directly by literal keys. There is
 * no common header, errorCode or update check.
 */
using MiniJSON;
using System.Collections.Generic;
public class MypageGetTitleNumberDto {
    public string title;
    public int number;

    public MypageGetTitleNumberDto(string json) {
        var dict = Json.Deserialize(json) as Dictionary<string, object>; 
        title = JSONParser.GetDictValString(dict, "title");
        number = JSONParser.GetDictValInt(dict, "number");
    }
}
