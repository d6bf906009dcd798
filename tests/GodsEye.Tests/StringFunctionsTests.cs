/*
 * Checks name and label helpers against exact strings; the theory fixes the name parts and varies
 * only FormatName's switches.
 */
using GodsEye.Classes.MiscFunctions;
using GodsEye.Models;
using Xunit;
using static GodsEye.Classes.MiscFunctions.StringFunctions;

namespace GodsEye.Tests;

/// <summary>Job 20: names and labels.</summary>
public class StringFunctionsTests
{
	/// <summary>
	/// Title prefixes Dr, firstNameLast gives "Last, First", udid prefixes the id, Initial writes
	/// "A." and the default middle format omits it.
	/// </summary>
	[Theory]
	[InlineData(true, false, false, MiddleNameFormat.Full, "Dr John Ann Smith")]
	[InlineData(false, false, false, MiddleNameFormat.Full, "John Ann Smith")]
	[InlineData(false, true, false, MiddleNameFormat.Initial, "Smith, John A.")]
	[InlineData(true, true, false, MiddleNameFormat.Initial, "Dr Smith, John A.")]
	[InlineData(false, false, true, default(MiddleNameFormat), "A12.3 John Smith")]
	[InlineData(false, true, false, default(MiddleNameFormat), "Smith, John")]
	public void FormatNameFollowsItsSwitches(bool title, bool firstNameLast, bool udid, MiddleNameFormat middle, string expected)
	{
		Assert.Equal(expected, FormatName("A12.3", "Dr", "John", "Ann", "Smith", title, firstNameLast, udid, middle));
	}

	[Fact]
	public void ProviderFullNameUsesTitleFirstAndLastName()
	{
		var appointment = new Appointment { AppointmentProviderTitle = "Dr", AppointmentProviderFirstName = "Mia", AppointmentProviderLastName = "Roy" };
		Assert.Equal("Dr Mia Roy", appointment.ProviderAppointmentFullNameFormatted(GodsEye.Classes.Enumerations.Language.English, GodsEye.Classes.Enumerations.SendMethod.SMS));
		Assert.Equal("Mia", FormatName(null, null, "Mia", null, null));
	}

	[Fact]
	public void LabelsAreSplitAndCleaned()
	{
		// A run of capitals such as HTML is not split from the word after it.
		Assert.Equal("Laser Hair Removal", FormatEnumeration("LaserHairRemoval"));
		Assert.Equal("HTMLPage", FormatEnumeration("HTMLPage"));
		Assert.Equal(string.Empty, FormatEnumeration(null));
		// Hyphen and space go, letters and digits stay; null gives empty.
		Assert.Equal("AnneMarie2", RemoveNonAlphaNumericCharacters("Anne-Marie 2"));
		Assert.Equal(string.Empty, RemoveNonAlphaNumericCharacters(null));
	}
}
