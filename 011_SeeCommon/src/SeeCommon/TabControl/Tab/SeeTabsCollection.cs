using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using SeeCommon.Properties;
using SeeCommon.TabControl.Header;

namespace SeeCommon.TabControl.Tab
{
    /// <summary>
    /// Container class for <see cref="ObservableCollection{SeeTab}"/>.
    /// </summary>
    public class SeeTabsCollection : ObservableCollection<ISeeTab>, ISeeTabsCollection
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeTabsCollection" /> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        internal SeeTabsCollection(ISeeTab owner)
        {
            // For a root-level tab the owner is the tab itself. The add methods dereference Owner,
            // so it must not be null there.
            this.Owner = owner;
        }

        #endregion
        #region "Search"

        /// <summary>
        /// Überprüft ob es einen Tab gibt, bei der die Methode <paramref name="predicate" /> true liefert. 
        /// Es wird der erste Treffer zurückgegeben. Wurde kein Tab gefunden, wird NULL zurückgegeben
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public ISeeTab MatchSingleTab(Func<ISeeTab, bool> predicate)
        {
            // The owner is tested before its children, so the first match in pre-order is
            // returned.
            if (this.Owner != null && predicate(this.Owner))
            {
                return this.Owner;
            }

            foreach (ISeeTab child in this)
            {
                ISeeTab result = child.Children.MatchSingleTab(predicate);

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Versucht einen Tab dessen ViewModel vom Typ <typeparamref name="T" /> ist zu finden. 
        /// Es wird der erste Treffer zurückgegeben. Wurde kein Tab gefunden, wird <code>default(T)</code> zurückgegeben
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T MatchSingleTab<T>() where T : SeeViewModelBase
        {
            if (this.Owner != null && this.Owner is IContent)
            {
                (this.Owner as IContent).InitializeContent();

                // A match requires the direct base type of the view model to be exactly T. T
                // itself, or a type further down the chain, does not match.
                if ((this.Owner as IContent).GetViewModelBase() != null && (this.Owner as IContent).GetViewModelBase().GetType().BaseType == typeof(T))
                {
                    return (T)(this.Owner as IContent).GetViewModelBase();
                }
            }

            foreach (ISeeTab child in this)
            {
                T result = child.Children.MatchSingleTab<T>();

                if (result != null)
                {
                    return result;
                }
            }

            return default(T);
        }


        /// <summary>
        /// Überprüft ob und welche Tabs die Methode <paramref name="predicate" /> true liefert. 
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerable<ISeeTab> MatchAllTabs(Func<ISeeTab, bool> predicate)
        {
            if (this.Owner != null && predicate(this.Owner))
            {
                yield return this.Owner;
            }

            foreach (ISeeTab child in this)
            {
                System.Collections.Generic.IEnumerable<ISeeTab> result = child.Children.MatchAllTabs(predicate);

                foreach (ISeeTab childResult in result)
                {
                    yield return childResult;
                }
            }
        }

        #endregion

        #region create tabs

        /// <summary>
        /// Erstellt einen GroupTab mit dem übergebenenen <paramref name="header" />
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeGroupTab AddGroupTab(SeeTabHeaderBase header)
        {
            // New children share the root of their owner, so activation and save state stay
            // global.
            ISeeGroupTab t = SeeFactory.GetGroupTab(this.Owner, this.Owner.RootCollection, header);
            this.Add(t);
            return t;
        }

        /// <summary>
        /// Erstellt einen <see cref="ISeeGroupTab" /> mit der <see cref="CategoryTab" /> als Header.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <returns></returns>
        public ISeeGroupTab AddGroupTab(string header)
        {
            return AddGroupTab(new CategoryTab(header));
        }

        /// <summary>
        /// Erstellt einen <see cref="ISeeContentTab&lt;T&gt;" /> vom <see cref="Type" /> <typeparamref name="T" />.
        /// Der Header wird mit einem <see cref="StandardTab" /> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(SeeTabHeaderBase header) where T : System.Windows.FrameworkElement, new()
        {
            ISeeContentTab<T> t = SeeFactory.GetContentTab<T>(this.Owner, this.Owner.RootCollection, header, null);
            this.Add(t);
            return t;
        }

        /// <summary>
        /// Erstellt einen <see cref="ISeeContentTab&lt;T&gt;" /> vom <see cref="Type" /> <typeparamref name="T" />.
        /// Der Header wird mit einem <see cref="StandardTab" /> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(string header) where T : System.Windows.FrameworkElement, new()
        {
            return AddContentTab<T>(new StandardTab(header));
        }

        /// <summary>
        /// Erstellt einen <see cref="ISeeContentTab&lt;T&gt;" /> vom <see cref="Type" /> <typeparamref name="T" />.
        /// Der Header wird mit einem <see cref="StandardTab" /> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(SeeTabHeaderBase header, object viewModel) where T : System.Windows.FrameworkElement, new()
        {
            ISeeContentTab<T> t = SeeFactory.GetContentTab<T>(this.Owner, this.Owner.RootCollection, header, viewModel);
            this.Add(t);
            return t;
        }

        /// <summary>
        /// Erstellt einen <see cref="ISeeContentTab&lt;T&gt;" /> vom <see cref="Type" /> <typeparamref name="T" />.
        /// Der Header wird mit einem <see cref="StandardTab" /> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(string header, object viewModel) where T : System.Windows.FrameworkElement, new()
        {
            return AddContentTab<T>(new StandardTab(header), viewModel);
        }

        #endregion

        #region Relationships

        private ISeeTab _Owner;
        /// <summary>
        /// Gets/sets the owner of this container.
        /// </summary>
        public ISeeTab Owner
        {
            get
            {
                return _Owner;
            }
            private set
            {
                _Owner = value;
                RaisePropertyChanged(() => Owner);
            }
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="ObservableCollection{SeeTab}.PropertyChanged" />
        /// event for the given property.
        /// </summary>
        /// <param name="property">The property</param>
        public void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            // Only a property access expression like () => Owner is accepted. Any other expression
            // throws when cast or dereferenced.
            var propertyInfo = ((MemberExpression)property.Body).Member as PropertyInfo;
            OnPropertyChanged(new PropertyChangedEventArgs(propertyInfo.Name));
        }
    }
}
