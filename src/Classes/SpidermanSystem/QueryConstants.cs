/*
 * SQL keyword and operator fragments for building query text by concatenation. Each one is padded
 * with a space on both sides, so joined fragments need no extra separators.
 */
namespace GodsEye.Classes.SpidermanSystem
{
    public class QueryConstants
    {
        public const string SQL_WHERE = " WHERE ";
        public const string SQL_UPDATE = " UPDATE ";
        public const string SQL_SET = " SET ";
        public const string SQL_AND = " AND ";
        public const string SQL_OR = " OR ";
        public const string SQL_AS = " AS ";
        public const string SQL_IN = " IN ";
        public const string SQL_EQUALS = " = ";
        public const string SQL_LESS_THEN_EQUALS = " <= ";
        public const string SQL_GREATER_THEN_EQUALS = " >= ";
        public const string SQL_LESS_THEN = " < ";
        public const string SQL_GREATER_THEN = " > ";
        /// <summary>
        /// These are padded like the rest, unlike the bare "1"/"0" from FormatBoolForQuery.
        /// </summary>
        public const string SQL_BIT_TRUE = " 1 ";
        public const string SQL_BIT_FALSE = " 0 ";
        public const string SQL_OPEN_BRACKET = " ( ";
        public const string SQL_CLOSE_BRACKET = " ) ";

    }
}
