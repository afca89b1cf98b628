using JsonPS = FyberPlugin.MiniJSON.Json;

namespace FyberPlugin
{
    /// <summary>
    /// Enum with values representing device connection type
    /// </summary>
    public enum UserConnection
    {
		/// <summary>
		/// The device connection is Wifi
		/// </summary>
		wifi,
		
		/// <summary>
		/// The device connection is 3G
		/// </summary>
		three_g
	};

	 /// <summary>
    /// Enum with values representing user ethnicity
    /// </summary>
    public enum UserEthnicity
    {
		/// <summary>
		/// Asian
		/// </summary>
		asian,
		
		/// <summary>
		/// Black
		/// </summary>
		black,
		
		/// <summary>
		/// Hispanic
		/// </summary>
		hispanic,
		
		/// <summary>
		/// Indian
		/// </summary>
		indian,
		
		/// <summary>
		/// Middle Eastern
		/// </summary>
		middle_eastern,
		
		/// <summary>
		/// Native American
		/// </summary>
		native_american,
		
		/// <summary>
		/// Pacific islander
		/// </summary>
		pacific_islander,
		
		/// <summary>
		/// White
		/// </summary>
		white,
		
		/// <summary>
		/// Other
		/// </summary>
		other

	};

    /// <summary>
	/// Enum with values representing user education.
	/// </summary>
	public enum UserEducation
    {
		/// <summary>
		/// Other
		/// </summary>
		other,
		
		/// <summary>
		/// None
		/// </summary>
		none,
		
		/// <summary>
		/// High school
		/// </summary>
		high_school,
		
		/// <summary>
		/// In college
		/// </summary>
		in_college,

		/// <summary>
		/// Some college
		/// </summary>
		some_college,

		/// <summary>
		/// Associates
		/// </summary>
		associates,
		
		/// <summary>
		/// Bachelors
		/// </summary>
		bachelors,
		
		/// <summary>
		/// Masters
		/// </summary>
		masters,
		
		/// <summary>
		/// doctorate
		/// </summary>
		doctorate
	};

	 /// <summary>
    /// Enum with values representing user sexual orientation.
    /// </summary>
    public enum UserSexualOrientation
    {
		/// <summary>
		/// Straight
		/// </summary>
		straight,
		
		/// <summary>
		/// Bisexual
		/// </summary>
		bisexual,
		
		/// <summary>
		/// Gay
		/// </summary>
		gay,
		
		/// <summary>
		/// Unknown
		/// </summary>
		unknown

	};

    /// <summary>
    /// Enum with values representing device gender.
    /// </summary>
    public enum UserGender 
    {
		/// <summary>
		/// Male
		/// </summary>
		male,
		
		/// <summary>
		/// Female
		/// </summary>
        female,
		
		/// <summary>
		/// Other
		/// </summary>
		other
    };

    /// <summary>
    /// Enum with values representing user marital status.
    /// </summary>
    public enum UserMaritalStatus 
    {
		/// <summary>
		/// Single
		/// </summary>
		single,
		
		/// <summary>
		/// relationship
		/// </summary>
        relationship,
		
		/// <summary>
		/// Married
		/// </summary>
		married,
		
		/// <summary>
		/// Divorced
		/// </summary>		
        divorced,
		
		/// <summary>
		/// Engaged
		/// </summary>
		engaged
		
    };
}
