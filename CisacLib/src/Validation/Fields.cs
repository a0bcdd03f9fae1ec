/*
 * Collects the record/property pairs that a validation message refers to, so the message can point
 * at the fields that caused it. Each ValidatedFieldItem holds a record and a PropertyInfo, looked
 * up by name through reflection or passed in directly. The static Create overloads build a list of
 * one to three pairs in argument order. Merge flattens several lists into one.
 * CreateValidatedFieldItemForShare picks records by their type.
 */
using CisacLib.EDI.Records;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CisacLib.EDI.Validation
{
    public class ValidatedFieldItem
    {
        public CisacEDIRecordBase TargetRecord { get; private set; }

        public PropertyInfo TargetProperty { get; private set; }


        /// <summary>
        /// The name is resolved on the record's runtime type, so a name that is not found leaves
        /// TargetProperty null. A null or whitespace name also gives null, leaving only the record.
        /// </summary>
        public ValidatedFieldItem(CisacEDIRecordBase targetRecord, string propertyName)
        {
            this.TargetRecord = targetRecord;
            if (string.IsNullOrWhiteSpace(propertyName) == false)
                TargetProperty = targetRecord.GetType().GetProperty(propertyName);
            else
                TargetProperty = null;
        }

        /// <summary>
        /// The given PropertyInfo is stored without checking that it belongs to the record's type.
        /// </summary>
        public ValidatedFieldItem(CisacEDIRecordBase targetRecord, PropertyInfo propertyInfo)
        {
            this.TargetRecord = targetRecord;
            TargetProperty = propertyInfo;
        }

    }

    public class ValidatedFields
    {       
        private List<ValidatedFieldItem> _items;


        public ValidatedFields()
        {
            _items = new List<ValidatedFieldItem>();
        }

        public static ValidatedFields Create(CisacEDIRecordBase targetRecord, string propertyName)
        {
            ValidatedFields item = new ValidatedFields();
            item.Add(targetRecord, propertyName);
            return item;
        }

        /// <summary>
        /// The two pairs may name different records, which links fields across records in one
        /// message.
        /// </summary>
        public static ValidatedFields Create(CisacEDIRecordBase targetRecord, string propertyName, CisacEDIRecordBase secondRecord, string secondPropertyName)
        {
            ValidatedFields item = new ValidatedFields();
            item.Add(targetRecord, propertyName);
            item.Add(secondRecord, secondPropertyName);

            return item;
        }

        public static ValidatedFields Create(CisacEDIRecordBase targetRecord, string propertyName, CisacEDIRecordBase secondRecord, string secondPropertyName, CisacEDIRecordBase thirdRecord, string thirdPropertyName)
        {
            ValidatedFields item = new ValidatedFields();
            item.Add(targetRecord, propertyName);
            item.Add(secondRecord, secondPropertyName);
            item.Add(thirdRecord, thirdPropertyName);

            return item;
        }

        public static ValidatedFields Create(CisacEDIRecordBase targetRecord, PropertyInfo targetProperty)
        {
            ValidatedFields item = new ValidatedFields();
            item.Add(targetRecord, targetProperty);
            return item;
        }

        /// <summary>
        /// Copies the item references in enumeration order into a new list; the same
        /// ValidatedFieldItem objects are shared and duplicates are kept.
        /// </summary>
        public static ValidatedFields Merge(IEnumerable<ValidatedFields> validatedFields)
        {
            ValidatedFields result = new ValidatedFields();

            foreach (ValidatedFields item in validatedFields)
            {
                foreach (ValidatedFieldItem fieldItem in item.Items)
                    result._items.Add(fieldItem);
            }

            return result;
        }

        public void Add(CisacEDIRecordBase targetRecord, string propertyName)
        {
            _items.Add(new ValidatedFieldItem(targetRecord, propertyName));
        }

        public void Add(CisacEDIRecordBase targetRecord, PropertyInfo targetProperty)
        {
            _items.Add(new ValidatedFieldItem(targetRecord, targetProperty));
        }

        /// <summary>
        /// Hands out items one at a time without exposing the list itself; changing the list while
        /// a caller is enumerating makes List's enumerator throw.
        /// </summary>
        public IEnumerable<ValidatedFieldItem> Items
        {
            get
            {
                foreach (var item in _items)
                {
                    yield return item;
                }
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Adds one pair per record whose type is, or derives from, any of the target types, and
        /// looks up the property named nameOfShare on that record.
        /// </summary>
        public static ValidatedFields CreateValidatedFieldItemForShare(IEnumerable<TransactionRecordBase> records, HashSet<Type> targetTypes, string nameOfShare)
        {
            ValidatedFields result = new ValidatedFields();

            foreach (TransactionRecordBase record in records)
                foreach (Type targetType in targetTypes)
                    if (targetType.Equals(record.GetType()) || record.GetType().IsSubclassOf(targetType))
                    {
                        result.Add(record, nameOfShare);
                        // The break stops a record that matches several target types from being
                        // added more than once.
                        break;
                    }

            return result;

        }
    }
}
