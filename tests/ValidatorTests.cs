/*
 * Feeds characters one at a time to two TextMeshPro input validators, carrying text and caret
 * between calls by reference.
 */
using TMPro;
using Xunit;

public class ValidatorTests
{
    [Fact]
    public void DigitValidatorKeepsDigitsOnly()
    {
        var validator = new TMP_DigitValidator();
        string text = "";
        int pos = 0;
        Assert.Equal('7', validator.Validate(ref text, ref pos, '7'));
        Assert.Equal(1, pos);
        // A rejected character returns char zero and leaves the caret where it was.
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
        Assert.Equal(1, pos);
        // the digit goes in at the caret
        pos = 0;
        validator.Validate(ref text, ref pos, '4');
        Assert.Equal("47", text);
        Assert.Equal(1, pos);
    }

    [Fact]
    public void PhoneNumberValidatorFormatsTypedDigits()
    {
        var validator = new TMP_PhoneNumberValidator();
        string text = "";
        int pos = 0;
        // The x is dropped and the first ten digits are shaped into the phone format, and the
        // eleventh digit does not appear.
        foreach (char c in "123x45678901")
            validator.Validate(ref text, ref pos, c);
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, pos);
    }
}
