/*
 * Tests the common keys that CommonResultDto.SetCommonResult reads from every answer. The answer's
 * own error_code is always 0, yet the Dto reports other codes, so the code depends on earlier
 * calls: an app update wins over a contents update and over a change of day.
 */
using Xunit;

// The common keys of every answer, read through JSONParser as each Dto does.
public class CommonResultDtoTests
{
	static CommonResultDto Parse(string nowTime, bool appUpdate, bool contentsUpdate)
	{
		CommonResultDto dto = new CommonResultDto();
		dto.SetCommonResult("{\"data_list\":{\"error_code\":0,\"app_ver\":\"1.0.0\",\"now_time\":\"" + nowTime
			+ "\",\"is_app_update\":" + (appUpdate ? "true" : "false")
			+ ",\"is_contents_update\":" + (contentsUpdate ? "true" : "false") + "}}");
		return dto;
	}

	[Fact]
	public void AppUpdateOverridesContentsUpdateAndDayChange()
	{
		// The first parse only sets the time that the later now_time values are compared with, so
		// its result is discarded.
		Parse("2026-12-14 09:00:00", false, false);
		Assert.Equal(0, Parse("2026-12-14 10:00:00", false, false).errorCode);
		Assert.Equal(900006, Parse("2026-12-14 11:00:00", false, true).errorCode);
		Assert.Equal(900003, Parse("2026-12-15 09:00:00", true, true).errorCode);
	}

	[Fact]
	public void DayChangeOfNowTimeIsError900005()
	{
		Parse("2026-12-20 23:59:00", false, false);
		Assert.Equal(0, Parse("2026-12-20 23:59:30", false, false).errorCode);
		Assert.Equal(900005, Parse("2026-12-21 00:00:10", false, false).errorCode);
	}
}
