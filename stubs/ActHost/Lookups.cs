// Stand-in for the CRM host's SDK (not the real host): lookups that evaluate their criteria against
// the records in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;

namespace Act.Framework.Lookups
{
    public enum OperatorEnum
    {
        EqualTo,
        Equals,
        NotEqualTo,
        GreaterThan,
        Greater,
        LaterThanOrEqual,
        StringContains,
        Like,
        EndOfString
    }

    /// <summary>Joins a criterion to the next one; End (or None) closes the chain.</summary>
    public enum LogicalOperator
    {
        None,
        And,
        Or,
        End
    }

    public class CriteriaColumn
    {
        internal MutableEntityFieldDescriptor Field;
    }

    public class Criteria
    {
        public LogicalOperator LogicalOperator;
        internal int NotFlag;
        internal int SpaceFlag;
        internal CriteriaColumn Column;
        public OperatorEnum Operator;
        public object Value;

        /// <summary>A non-zero notFlag negates the test; a non-zero spaceFlag compares the field without its spaces.</summary>
        public Criteria(LogicalOperator logicalOperator, int notFlag, int spaceFlag, CriteriaColumn column, OperatorEnum oper, object value)
        {
            LogicalOperator = logicalOperator;
            NotFlag = notFlag;
            SpaceFlag = spaceFlag;
            Column = column;
            Operator = oper;
            Value = value;
        }

        internal bool Matches(MutableEntity entity)
        {
            string field = Convert.ToString(Column.Field.GetValue(entity));
            if (SpaceFlag != 0)
                field = field.Replace(" ", "");
            string operand = Convert.ToString(Value);
            bool result;
            switch (Operator)
            {
                case OperatorEnum.EqualTo:
                case OperatorEnum.Equals:
                    result = Compare(field, operand) == 0;
                    break;
                case OperatorEnum.NotEqualTo:
                    result = Compare(field, operand) != 0;
                    break;
                case OperatorEnum.GreaterThan:
                case OperatorEnum.Greater:
                    result = Compare(field, operand) > 0;
                    break;
                case OperatorEnum.LaterThanOrEqual:
                    result = Compare(field, operand) >= 0;
                    break;
                case OperatorEnum.StringContains:
                    result = field.IndexOf(operand, StringComparison.OrdinalIgnoreCase) >= 0;
                    break;
                case OperatorEnum.Like:
                    result = Regex.IsMatch(field, "^" + Regex.Escape(operand).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
                    break;
                default:
                    result = field.EndsWith(operand, StringComparison.OrdinalIgnoreCase);
                    break;
            }
            return NotFlag != 0 ? !result : result;
        }

        /// <summary>Numbers and dates compare by value, anything else as text.</summary>
        private static int Compare(string a, string b)
        {
            decimal na, nb;
            DateTime da, db;
            if (decimal.TryParse(a, NumberStyles.Number, CultureInfo.InvariantCulture, out na) && decimal.TryParse(b, NumberStyles.Number, CultureInfo.InvariantCulture, out nb))
                return na.CompareTo(nb);
            if (DateTime.TryParse(a, out da) && DateTime.TryParse(b, out db))
                return da.CompareTo(db);
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        internal static bool MatchAll(Criteria[] criteria, MutableEntity entity)
        {
            bool result = criteria[0].Matches(entity);
            for (int i = 1; i < criteria.Length; i++)
            {
                LogicalOperator join = criteria[i - 1].LogicalOperator;
                if (join == LogicalOperator.And)
                    result = criteria[i].Matches(entity) && result;
                else if (join == LogicalOperator.Or)
                    result = criteria[i].Matches(entity) || result;
                else
                    break;
            }
            return result;
        }
    }

    public class ContactLookup
    {
        private readonly ContactList contacts;

        internal ContactLookup(IEnumerable<Contact> found)
        {
            contacts = new ContactList(found);
        }

        public ContactList GetContacts(SortCriteria[] sort = null)
        {
            if (sort != null)
                contacts.Sort(sort);
            return contacts;
        }
    }

    public class CompanyLookup
    {
        private readonly CompanyList companies;

        internal CompanyLookup(IEnumerable<Company> found)
        {
            companies = new CompanyList(found);
        }

        public CompanyList GetCompanies(SortCriteria[] sort = null)
        {
            if (sort != null)
                companies.Sort(sort);
            return companies;
        }
    }

    public class LookupManager
    {
        private readonly ActFramework framework;

        internal LookupManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public CriteriaColumn GetCriteriaColumn(string name, bool byDisplayName)
        {
            return Column(framework.FindField(null, name), name);
        }

        public CriteriaColumn GetCriteriaColumn(string table, string column, bool byDisplayName)
        {
            return Column(framework.Fields.FirstOrDefault(f => ActFramework.Same(f.TableName, table) && ActFramework.Same(f.ColumnName, column)), table + "." + column);
        }

        private static CriteriaColumn Column(MutableEntityFieldDescriptor field, string name)
        {
            if (field == null)
                throw new ArgumentException("No such column: " + name);
            return new CriteriaColumn { Field = field };
        }

        public ContactLookup LookupContactsReplace(Criteria[] criteria, bool replace, bool includePrivate)
        {
            return new ContactLookup(framework.AllContacts.Where(c => Criteria.MatchAll(criteria, c)));
        }

        public CompanyLookup LookupCompaniesReplace(Criteria[] criteria)
        {
            return new CompanyLookup(framework.AllCompanies.Where(c => Criteria.MatchAll(criteria, c)));
        }
    }
}
