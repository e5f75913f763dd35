/*
 * SQLite row for one multiple-choice question keyed by ID. It has up to six choice texts, each
 * paired with a percentage, plus answer, explanation, image, difficulty, average and category
 * fields.
 */
namespace GalviZa.Objects
{
    public class QuizItem
    {
        [SQLite.PrimaryKey]
        public int ID { get; set; }
        public string Question { get; set; }
        public string Choice1 { get; set; }
        public string Choice2 { get; set; }
        public string Choice3 { get; set; }
        public string Choice4 { get; set; }
        public string Choice5 { get; set; }
        public string Choice6 { get; set; }
        public int Answer { get; set; }
        public string ExplanationImg { get; set; }
        public string Explanation { get; set; }
        public string Image { get; set; }    
        public string Difficulty { get; set; }
        public int Average { get; set; }
        /// <summary>
        /// Choice1Percent through Choice6Percent line up one to one with Choice1 through Choice6,
        /// as integers.
        /// </summary>
        public int Choice1Percent { get; set; }
        public int Choice2Percent { get; set; }
        public int Choice3Percent { get; set; }
        public int Choice4Percent { get; set; }
        public int Choice5Percent { get; set; }
        public int Choice6Percent { get; set; }
        public int Category { get; set; }
    }
}
