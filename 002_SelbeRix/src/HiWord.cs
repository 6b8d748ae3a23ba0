/*
 * Plain property holders for a word entry and for a smaller word, length and grade summary;
 * neither holds any logic.
 */
using UnityEngine;

public class HiWord
{
    public int Id { get; set; }
    public int WordId { get; set; }
    public int ThemeId { get; set; }
    public int Coca { get; set; }
    public string WordStr { get; set; }
    public int Grade { get; set; }
    public int Length { get; set; }
    public int Quality { get; set; }
    public string DisPlayName { get; set; }
}

public class HiWordInfo
{
    public string Word { get; set; }

    public int Length { get; set; }
    public int Grade { get; set; }
}
