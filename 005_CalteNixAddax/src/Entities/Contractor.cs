using System;
using System.Linq;
using System.Reflection;
using CalteNix.Addax.Enumerations;
using NHibernate.Proxy;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// Contrahent
    /// </summary>
    public class Contractor : Entity
    {
        #region Properties

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string NameProperty = "Name";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string NipProperty = "Nip";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string EmailProperty = "Email";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string Telephone1Property = "Telephone1";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string Telephone2Property = "Telephone2";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string StreetProperty = "Street";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string CityProperty = "City";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string PostCodeProperty = "PostCode";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string DiscountProperty = "Discount";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string CountryProperty = "Country";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string ContractorTypeAsStringProperty = "ContractorTypeAsString";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string ContractorTypeProperty = "ContractorType";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string ContactPersonNameProperty = "ContactPersonName";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string BankAccountProperty = "BankAccount";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string WebPageProperty = "WebPage";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string RegonNumberProperty = "RegonNumber";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string ContactCityProperty = "ContactCity";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string ContactPostCodeProperty = "ContactPostCode";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string ContactStreetProperty = "ContactStreet";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string RemarksProperty = "Remarks";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string ContractorCodeProperty = "ContractorCode";

        /// <summary>
        /// Name of object field.
        /// </summary>
        public const string CountryCodeProperty = "CountryCode";

        #endregion

        #region Fields

        /// <summary>
        /// All properties are virtual so NHibernate can create lazy-loading proxies that override
        /// them. Setting these fields directly bypasses change notification.
        /// </summary>
        private string webPage;
        private string remarks;
        private string name;
        private string nip;
        private string email;
        private string telephone1;
        private string telephone2;
        private string street;
        private string city;
        private string postCode;
        private Int16 discount;
        private string country;
        private string bankAccount;
        private string contactPersonName;
        private ContractorTypes contractorType;
        private string regonNumber;
        private string contactStreet;
        private string contactPostCode;
        private string contactCity;
        private string countryCode;
        private string contractorCode;

        #endregion

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Name", Order = 1)]
        public virtual string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged(NameProperty);
            }
        }

        /// <summary>
        /// Gets or sets the name of the contact person.
        /// </summary>
        /// <value>The name of the contact person.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_ContactPersonName", Order = 3)]
        public virtual string ContactPersonName
        {
            get { return contactPersonName; }
            set
            {
                // Setters with this check raise PropertyChanged only when the value really
                // changes. Name, Nip, Email and the other setters without it raise the event on
                // every assignment, even when the same value is assigned.
                if (value == contactPersonName)
                    return;
                contactPersonName = value;
                RaisePropertyChanged(ContactPersonNameProperty);
            }
        }

        /// <summary>
        /// Gets or sets the bank account.
        /// </summary>
        /// <value>The bank account.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_BankAccount", Order = 12)]
        public virtual string BankAccount
        {
            get { return bankAccount; }
            set
            {
                if (value == bankAccount)
                    return;
                bankAccount = value;
                RaisePropertyChanged(BankAccountProperty);
            }
        }

        /// <summary>
        /// Gets or sets the nip.
        /// </summary>
        /// <value>The nip.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Nip", Order = 2)]
        public virtual string Nip
        {
            get { return nip; }
            set
            {
                nip = value;
                RaisePropertyChanged(NipProperty);
            }
        }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Email", Order = 4)]
        public virtual string Email
        {
            get { return email; }
            set
            {
                email = value;
                RaisePropertyChanged(EmailProperty);
            }
        }

        /// <summary>
        /// Gets or sets the telephone1.
        /// </summary>
        /// <value>The telephone1.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Telephone1", Order = 5)]
        public virtual string Telephone1
        {
            get { return telephone1; }
            set
            {
                telephone1 = value;
                RaisePropertyChanged(Telephone1Property);
            }
        }

        /// <summary>
        /// Gets or sets the telephone2.
        /// </summary>
        /// <value>The telephone2.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Telephone2", Order = 6)]
        public virtual string Telephone2
        {
            get { return telephone2; }
            set
            {
                telephone2 = value;
                RaisePropertyChanged(Telephone2Property);
            }
        }

        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        /// <value>The street.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Street", Order = 7)]
        public virtual string Street
        {
            get { return street; }
            set
            {
                street = value;
                RaisePropertyChanged(StreetProperty);
            }
        }

        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_City", Order = 9)]
        public virtual string City
        {
            get { return city; }
            set
            {
                city = value;
                RaisePropertyChanged(CityProperty);
            }
        }

        /// <summary>
        /// Gets or sets the post code.
        /// </summary>
        /// <value>The post code.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_PostCode", Order = 8)]
        public virtual string PostCode
        {
            get { return postCode; }
            set
            {
                postCode = value;
                RaisePropertyChanged(PostCodeProperty);
            }
        }

        /// <summary>
        /// Gets or sets the discount.
        /// </summary>
        /// <value>The discount.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Discount", Order = 11)]
        public virtual Int16 Discount
        {
            get { return discount; }
            set
            {
                // Any Int16 from -32768 to 32767 is stored, negatives included.
                discount = value;
                RaisePropertyChanged(DiscountProperty);
            }
        }

        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>The country.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Country", Order = 10)]
        public virtual string Country
        {
            get { return country; }
            set
            {
                country = value;
                RaisePropertyChanged(CountryProperty);
            }
        }

        public virtual string Address
        {
            // Joined as post code, city, street. For example, "12-345", "Town" and "Main 1" give
            // "12-345, Town, Main 1". Null parts become empty, giving ", , " when all three are
            // null. The setters of these parts raise no change event for Address.
            get { return string.Format("{0}, {1}, {2}", PostCode, City, Street); }
        }

        public virtual string ContractorTypeAsString
        {
            // A value without a named member comes out as its number.
            get { return ContractorType.ToString(); }
            set
            {
                ContractorTypes cType;
                // Enum.TryParse here is case-sensitive and also accepts numeric text and
                // comma-separated names, including numbers with no defined member. Null or
                // unparseable text is ignored: ContractorType keeps its value and no change event
                // is raised.
                if (Enum.TryParse(value, out cType))
                    ContractorType = cType;
            }
        }

        [LocalizedDescription(typeof(EntityStrings), "Contractor_ContractorType", Order = 13)]
        public virtual ContractorTypes ContractorType
        {
            get { return contractorType; }
            set
            {
                contractorType = value;
                // ContractorTypeAsString has no field of its own and is derived from this value,
                // so both names are raised to refresh views bound to either.
                RaisePropertyChanged(ContractorTypeProperty);
                RaisePropertyChanged(ContractorTypeAsStringProperty);
            }
        }

        /// <summary>
        /// Gets or sets the regon number.
        /// </summary>
        /// <value>The regon number.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_RegonNumber", Order = 14)]
        public virtual string RegonNumber
        {
            get { return regonNumber; }
            set
            {
                if (value == regonNumber)
                    return;
                regonNumber = value;
                RaisePropertyChanged(RegonNumberProperty);
            }
        }

        /// <summary>
        /// Gets or sets the web page.
        /// </summary>
        /// <value>The web page.</value>
        public virtual string WebPage
        {
            get { return webPage; }
            set
            {
                if (value == webPage)
                    return;
                webPage = value;
                RaisePropertyChanged(WebPageProperty);
            }
        }

        /// <summary>
        /// Gets or sets the contact city.
        /// </summary>
        /// <value>The contact city.</value>
        public virtual string ContactCity
        {
            get { return contactCity; }
            set
            {
                if (value == contactCity)
                    return;
                contactCity = value;
                RaisePropertyChanged(ContactCityProperty);
            }
        }

        /// <summary>
        /// Gets or sets the contact post code.
        /// </summary>
        /// <value>The contact post code.</value>
        public virtual string ContactPostCode
        {
            get { return contactPostCode; }
            set
            {
                if (value == contactPostCode)
                    return;
                contactPostCode = value;
                RaisePropertyChanged(ContactPostCodeProperty);
            }
        }

        /// <summary>
        /// Gets or sets the contact street.
        /// </summary>
        /// <value>The contact street.</value>
        public virtual string ContactStreet
        {
            get { return contactStreet; }
            set
            {
                if (value == contactStreet)
                    return;
                contactStreet = value;
                RaisePropertyChanged(ContactStreetProperty);
            }
        }

        /// <summary>
        /// Gets or sets the remarks.
        /// </summary>
        /// <value>The remarks.</value>
        public virtual string Remarks
        {
            get { return remarks; }
            set
            {
                if (value == remarks)
                    return;
                remarks = value;
                RaisePropertyChanged(RemarksProperty);
            }
        }

        /// <summary>
        /// Gets or sets the Contractor code.
        /// </summary>
        /// <value>The Contractor code.</value>
        [LocalizedDescription(typeof(EntityStrings), "Contractor_Code", Order = 15)]
        public virtual string ContractorCode
        {
            get { return contractorCode; }
            set
            {
                if (value == contractorCode)
                    return;
                contractorCode = value;
                RaisePropertyChanged(ContractorCodeProperty);
            }
        }

        /// <summary>
        /// Gets or sets the country code.
        /// </summary>
        /// <value>The country code.</value>
        [LocalizedDescription(typeof(EntityStrings), "Country_Code", Order = 16)]
        public virtual string CountryCode
        {
            get { return countryCode; }
            set
            {
                if (value == countryCode)
                    return;
                countryCode = value;
                // The literal is the same text as CountryCodeProperty.
                RaisePropertyChanged("CountryCode");
            }
        }

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // With Name "N", ContactPersonName "P" and Nip "123", this gives "N; P;123; " followed
            // by the Address text. There is no space after the second semicolon.
            return string.Format("{0}; {1};{2}; {3}", Name, ContactPersonName, Nip, Address);
        }

        /// <summary>
        /// Check weather entities have tha same bussines data.
        /// </summary>
        public override bool BusinessEquals(Entity other)
        {
            // A null argument gives false rather than an exception.
            if (other == null)
            {
                return false;
            }

            // A lazily loaded partner arrives as an NHibernate proxy whose runtime type is a
            // generated subclass. Without loading and unwrapping it, the exact type check below
            // would reject a proxy of an otherwise identical contractor. Initialize loads the row
            // if the proxy is not yet loaded, so this needs the proxy's session to be open.
            if (other is INHibernateProxy)
            {
                ((INHibernateProxy) other).HibernateLazyInitializer.Initialize();
                other = (Entity)((INHibernateProxy) other).HibernateLazyInitializer.GetImplementation();
            }

            // Checked again because other now refers to the unwrapped implementation rather than
            // the caller's reference.
            if (other == null)
            {
                return false;
            }

            var type = other.GetType();
            // Types must match exactly, so a subclass of Contractor never equals a Contractor.
            // Properties are read through other's type, which works for this only because the two
            // types are equal.
            if (GetType() != type)
            {
                return false;
            }

            //compare simple prop
            var comparedProperties = type.GetProperties().Where(pr => !pr.Name.Equals(Entity.IdProperty) && !pr.Name.Equals(ContractorTypeProperty) && !pr.Name.Equals(ContractorTypeAsStringProperty)
                && !typeof(Entity).IsAssignableFrom(pr.PropertyType)).ToList();
            // properties without generic and entity
            bool simplePropertiesEqual =
                comparedProperties.Where(pi => pi.PropertyType.GetGenericArguments().Length == 0).All(
                    pi =>
                    !((pi.GetValue(this, null) != null || pi.GetValue(other, null) != null) &&
                    (pi.GetValue(this, null) == null || !pi.GetValue(this, null).Equals(pi.GetValue(other, null)))));

            // Id, ContractorType and ContractorTypeAsString are left out, so two records that
            // differ only in partner type still compare equal. A non-generic property matches when
            // both values are null or when this value Equals the other: "A" against null fails,
            // and so does null against "A". Address is included, so it repeats the PostCode, City
            // and Street comparison. Properties whose type has generic arguments, Nullable<T>
            // included, are not compared in this pass and go to the generic passes below.
            if (!simplePropertiesEqual)
            {
                return false;
            }

            // Entity-typed properties are compared recursively with BusinessEquals rather than by
            // reference or Id, with the same null rule as simple values.
            var entityProperties = type.GetProperties().Where(pr => !pr.Name.Equals(Entity.IdProperty) && typeof(Entity).IsAssignableFrom(pr.PropertyType)).ToList();
            bool entitiesEqual =
                entityProperties.All(
                    pi =>
                    !((pi.GetValue(this, null) != null || pi.GetValue(other, null) != null) &&
                    (pi.GetValue(this, null) == null || !((Entity)pi.GetValue(this, null)).BusinessEquals((Entity)pi.GetValue(other, null)))));

            // The passes run in this order and stop at the first failure, so each later pass runs
            // only when all earlier ones matched.
            if (!entitiesEqual)
            {
                return false;
            }

            // Generic properties whose first type argument is an Entity go to CollectionsEqual.
            // Those with any other first type argument go to CollectionsEqualSimple below, which
            // also receives that argument as the element type.
            var entityCollectionProperties = comparedProperties.Where(pi => pi.PropertyType.GetGenericArguments().Length > 0 && typeof(Entity).IsAssignableFrom(pi.PropertyType.GetGenericArguments().First())).ToList();
            bool entityCollectionsEqual = entityCollectionProperties.All(
                pi => CollectionsEqual(pi.GetValue(this, null), pi.GetValue(other, null)));

            if (!entityCollectionsEqual)
            {
                return false;
            }

            var simpleCollectionProperties = comparedProperties.Where(pi => pi.PropertyType.GetGenericArguments().Length > 0 && !typeof(Entity).IsAssignableFrom(pi.PropertyType.GetGenericArguments().First())).ToList();
            bool simpleCollectionsEqual = simpleCollectionProperties.All(
                pi => CollectionsEqualSimple(pi.GetValue(this, null), pi.GetValue(other, null), pi.PropertyType.GetGenericArguments().First()));

            return simpleCollectionsEqual;
        }

        #endregion
    }
}
