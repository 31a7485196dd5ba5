/*
 * Holds a club's identity, league, stadium and weekly and all-time score fields, and decodes an
 * eight-digit kit code into a dress type and kit colours. The constructor stores its arguments and
 * parses colours at once, so the home code must be well formed when the object is built. clone
 * builds a new instance with the same home code and then copies the fields across.
 */
using UnityEngine;

[System.Serializable]
public class ClubObject {


	public int id;
	public int host = 1;
	public string name;
	public string country;
	public string leagueName;
	public int leagueLevel;
	public int lastWeekPosition;
	public string homeColorsCode;
	public string awayColorsCode;
	public int stadiumCapacity;

	
	public int dressType;
	public Color baseColor;
	public Color stripesColor;
	public Color shortsColor;
	public Color socksColor;

	public string keeperHomeColorsCode;
	public string keeperAwayColorsCode;


	public int this_week_stars = 0;
	public int this_week_points = 0;
	public int all_time_points = 0;
	public int all_time_stars = 0;
	public int weekly_titles = 0;
	
	public string buttonName;
	public string levelName;
	public int score;
	
	public ClubObject(int id, string name, string country,string leagueName, int leagueLevel, string homeColorsCode, string awayColorsCode, int stadiumCapacity){
		this.buttonName = name;
		this.levelName = name;
		this.id = id;
		this.name = name;
		this.country = country;
		this.leagueName = leagueName;
		this.leagueLevel = leagueLevel;
		this.homeColorsCode = homeColorsCode;
		this.awayColorsCode = awayColorsCode;
		this.stadiumCapacity = stadiumCapacity;
		this.parseColorsCode();
	}
	
	
	public void parseColorsCode(bool _isStriker = true){

		string colors = string.Empty;
		if(_isStriker){
			switch(host){
			case 1:colors = homeColorsCode;break;
			case 2:colors = awayColorsCode;
				colors = homeColorsCode;break;
			}
		}else{
			switch(host){
			case 1:colors = keeperHomeColorsCode;break;
			case 2:colors = keeperAwayColorsCode;
				colors = keeperHomeColorsCode;break;
			}
		}
		
		
		// Whatever the switch selected, the code decoded here is homeColorsCode.
		colors = homeColorsCode;
		
		// Two digits each give dress type, base, stripes and shorts indices into
		// ColorsTable.colors: "03050712" yields dressType 3, base colors[5], stripes colors[7],
		// shorts colors[12]; fewer than eight characters or a non-digit throws.
		this.dressType = int.Parse(colors.Substring(0,2));
		
		this.baseColor = ColorsTable.colors[int.Parse(colors.Substring(2,2))];
		this.stripesColor = ColorsTable.colors[int.Parse(colors.Substring(4,2))];
		this.shortsColor = ColorsTable.colors[int.Parse(colors.Substring(6,2))];
		this.socksColor = ColorsTable.colors[int.Parse(colors.Substring(6,2))];
		
		// For dress type 3 the stripe colour is replaced by the base colour.
		if(this.dressType==3){
			this.stripesColor = baseColor;
		}
	}
	
	public ClubObject clone(){
		// The constructor parses colours, so it needs a valid home code here; the other arguments
		// are overwritten by the copies below.
		ClubObject clone = new ClubObject(0,string.Empty,string.Empty,string.Empty,0,homeColorsCode,string.Empty,0);

		clone.id = id;
		clone.name = name;
		clone.country = country;
		clone.leagueName = leagueName;
		clone.leagueLevel = leagueLevel;
		clone.homeColorsCode = homeColorsCode;
		clone.awayColorsCode = awayColorsCode;
		clone.keeperHomeColorsCode = keeperHomeColorsCode;
		clone.keeperAwayColorsCode = keeperAwayColorsCode;
		clone.stadiumCapacity = stadiumCapacity;

		// Colours are copied, not re-parsed, so the clone keeps any colour set after parsing.
		clone.dressType = dressType;
		clone.baseColor = baseColor;
		clone.stripesColor = stripesColor;
		clone.shortsColor = shortsColor;
		clone.socksColor = socksColor;

		clone.lastWeekPosition = lastWeekPosition;
		clone.this_week_stars = this_week_stars;
		clone.this_week_points = this_week_points;
		clone.all_time_points = all_time_points;
		clone.all_time_stars = all_time_stars;
		clone.weekly_titles = weekly_titles;
		clone.host = host;

		return clone;
	}
}
