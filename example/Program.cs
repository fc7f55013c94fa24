/*
 * Runs one sample call of each of several utilities and prints the results: HTML sanitizing and
 * conversion to chat text, an encryption round trip with a password, an edit distance and the
 * folder path made from a GUID.
 */
using System;
using TalmeRia.DocumentUtilities;
using TalmeRia.StringUtilities;

var html = HtmlParser.Sanitize("<p onclick=\"steal()\">Hello <b>there</b></p><script>alert(1)</script>");
Console.WriteLine($"Sanitized HTML:  {html}");
Console.WriteLine($"As chat text:    {HtmlParser.PullMessageFromHtml("<b>Bold</b> news").Trim()}");

var secret = AesEncoder.Encrypt("hello world", "pw");
Console.WriteLine($"Encrypted:       {secret}");
Console.WriteLine($"Decrypted:       {AesEncoder.Decrypt(secret, "pw")}");

Console.WriteLine($"Edit distance:   kitten -> sitting = {StringDifference.ComputeStringDifference("kitten", "sitting")}");
Console.WriteLine($"Guid folder set: {GuidMangler.GuidToFolderSet(new Guid("0123abcd-ef01-2345-6789-abcdef012345"))}");
