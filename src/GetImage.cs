/*
 * Downloads a JSON list of game entries and then each entry's picture, so that a pop-up object can
 * show a random other game's picture and link. InitJson must succeed first. InitImages then fills
 * textures in the same order as jsonData and sets IsDone. RenderPopUpObject and GetRandomData read
 * this shared static state. Each download blocks the calling thread for up to 10 seconds.
 */
using UnityEngine;
using LitJson;
using System.Threading;

public class GetImage : MonoBehaviour
{
	static JsonData jsonData;			// Json file parsed to this 'jsonData'
	static Texture2D[] textures;		// Images requested from 'jsonData' will be saved here
	static bool isDone;					// Whole stuff is done !??
	static int lastIndex = -1;
	static string gameName;
    static bool noNeed;

    public static bool JsonParsed
    {
        get
        {
            return jsonParsed;
        }
    }

    static bool jsonParsed;

	public static bool IsDone
	{
		get
		{
			return isDone;
		}
	}

    public static bool InitJson(string jsonUrl, string currentGameName)
    {
        float start = Time.realtimeSinceStartup;
        using WWW w = new WWW(jsonUrl);
        // Sleeps 1 ms per pass until the request finishes or 10 seconds of real time pass; on a
        // timeout w.isDone stays false and the method returns false below.
        do { Thread.Sleep(1); } while (!w.isDone && Time.realtimeSinceStartup - start < 10);

        try
        {
            if (w.isDone && string.IsNullOrEmpty(w.error))
                jsonData = JsonMapper.ToObject(w.text);
            else
            {
                isDone = false;
                return false;
            }
            gameName = currentGameName;
            //Check if less or equal to 1 and if only 1 dataset is no me.
            if (jsonData.Count == 0 || jsonData.Count == 1 && jsonData[0]["name"].ToString() == currentGameName)
            {
                // An empty list, or a single entry for the current game, leaves nothing to show;
                // noNeed makes InitImages skip all downloads, and jsonParsed stays false.
                isDone = false;
                noNeed = true;
                return false;
            }
            
        }
        catch
        {
            // A parse or key lookup failure also leaves jsonParsed false.
            return false;
        }
        jsonParsed = true;
        Debug.Log("Json Parsed:-> " + (Time.realtimeSinceStartup - start));
        return true;
    }

    public static GameData GetRandomData(string currentGameName)
    {
        if (!jsonParsed)
            return null;

        int index = Random.Range(0, jsonData.Count);

        // Random.Range excludes its upper bound, so each draw is in 0..Count-1; it redraws until
        // the entry's name differs from currentGameName.
        while (jsonData[index]["name"].ToString() == currentGameName)
            index = Random.Range(0, jsonData.Count);

        // Convert.ToSByte throws if "live" is not a number in the -128..127 range.
        return new GameData(jsonData[index]["name"].ToString(), jsonData[index]["link"].ToString(),
            jsonData[index]["platform"].ToString(), jsonData[index]["pic"].ToString(), System.Convert.ToSByte(jsonData[index]["live"].ToString()));
        
    }
    
	public static bool RenderPopUpObject(GameObject popUpObject, ref string link)
	{
		if(!isDone)
			return false;

		// textures holds one slot per JSON entry, so the same index picks both the picture and the
		// link.
		int index = Random.Range(0, textures.Length);
		if(jsonData.Count > 1)
		{
			// With entries A, B and C, gameName A and lastIndex 1, only index 2 passes. With
			// exactly two entries, the check against the previous pick is skipped.
			while(jsonData[index]["name"].ToString() == gameName || (lastIndex == index && jsonData.Count > 2))
				index = Random.Range(0, textures.Length); 
			lastIndex = index;
		}

		try
		{
			link = jsonData[index]["link"].ToString();
			popUpObject.renderer.material.mainTexture = textures[index];
		}
		catch
		{
			// If the renderer lookup fails, link may already hold the new value.
			return false;
		}

		return true;
    
	}
	
	/// <summary>
	/// Call only after InitJson returned true; each picture is fetched in turn, waiting up to 10 s
	/// for it.
	/// </summary>
	public static void InitImages()
	{
        if (noNeed)
        {
            isDone = false;
            return;
        }
        try
		{
			textures = new Texture2D[jsonData.Count];
			for(int i=0; i < jsonData.Count; i++)
			{
				float start = Time.realtimeSinceStartup;
				using WWW w = new WWW(jsonData[i]["pic"].ToString());
				do{ Thread.Sleep(1); }while(!w.isDone && Time.realtimeSinceStartup - start < 10);
				// One stalled picture aborts the whole loop, so isDone stays false and nothing
				// renders.
				if(!w.isDone)
					throw new System.TimeoutException();
				textures[i] = w.texture;
			}
			
			isDone = true;
		}
		catch
		{
			isDone = false;
		}

        Debug.Log("Images Inited");
	}
}

public class GameData
{
    string name;				//name of the game for Advetise
    string link;				//link to game store
	string pictureUrl;			//RealImage Url
	string platform;			//specify if Android game or other
	sbyte live;					//if the Ad is active
	
	//getset
	public string Name{
		get{return name;}
	}
	public string Link{
		get{return link;}
	}
	public string PictureUrl{
		get{return pictureUrl;}
	}
	public string Platform{
		get{return platform;}
	}
	public sbyte Live{
		get{return live;}
	}

    public GameData()
    {

    }
    public GameData(string name, string link, string platform, string pic, sbyte live)
    {
        this.name = name;
        this.link = link;
        this.platform = platform;
		this.pictureUrl = pic;
		this.live = live;
    }

    public override string ToString()
    {
        return string.Format("Name: {0}, Google Play Adress: {1}", name, link);
    }
}
