/*
 * Runs a fixed console walkthrough of a data-access layer. It creates three products, reads them
 * back in several ways, edits one, stores an order with two lines, prints the orders, then deletes
 * the orders and the products. Each step opens its own transaction for the current Windows user,
 * does its work and commits, so later steps work on what earlier ones committed. The order of
 * steps matters: later steps look products up by the names set in CreateProducts, and orders are
 * deleted before products.
 */
using System;

namespace Sample
{
    class Sample
    {
        /// <summary>
        /// Set once in Main and passed to every StartTransaction call; a step run before Main sets
        /// it would pass null.
        /// </summary>
        private static System.Security.Principal.IPrincipal user;

        [STAThread]
        static void Main(string[] args)
        {
             try
            {
                // Must be assigned before any step runs, because every step builds its transaction
                // from this principal.
                user = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());

                CreateProducts();
                DisplayAllProducts();
                DisplaySingleProduct();
                DisplayProductsByCategory();
                ModifyProduct();
                CreateOrder();
                DisplayOrder();
                DeleteOrder();
                DeleteProducts();
           } 
            catch (Exception ex)
            {
                 // Only the message is printed. The step that threw never reaches its
                 // CommitTransaction call, and the steps after it do not run.
                 Console.WriteLine("ERROR: " + ex.Message);
            }
        }

        public static void CreateProducts()
        {
            Console.WriteLine("Create Products");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);

            Dalsato.Sample.Product product = new Dalsato.Sample.Product();
            product.Name = "Product One";
            product.Description = "This is a very nice product";
            product.Category = Dalsato.Sample.ProductCategory.SW;
            product.Price = 12.50M;
            // All three inserts share one transaction and are committed together by the single
            // CommitTransaction call at the end of this method.
            product.Insert(transaction);

            Dalsato.Sample.Product product2 = new Dalsato.Sample.Product();
            product2.Name = "Product Two";
            product2.Description = "This product is not as nice";
            product2.Category = Dalsato.Sample.ProductCategory.HW;
            product2.Price = 11.50M;
            product2.Insert(transaction);

            // Unlike the other two products, this one is inserted with no Description set.
            Dalsato.Sample.Product product3 = new Dalsato.Sample.Product();
            product3.Name = "Product Three";
            product3.Category = Dalsato.Sample.ProductCategory.HW;
            product3.Price = 10.50M;
            product3.Insert(transaction);

            transaction.CommitTransaction();
            Console.WriteLine(" Done");
        }

        public static void DisplayAllProducts()
        {
            Console.WriteLine("Display All Products");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);

            Dalsato.Sample.Product[] products = Dalsato.Sample.Product.ReadAll(transaction);
           
            foreach (Dalsato.Sample.Product product in products)
                Console.WriteLine("Product: {0}", product);
            transaction.CommitTransaction();

            Console.WriteLine("Done");
         }

        public static void DisplaySingleProduct()
        {
            Console.WriteLine("Display Single Products");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);

            // Depends on CreateProducts having committed a product with exactly this name.
            Dalsato.Sample.Product product = Dalsato.Sample.Product.ReadName(transaction, "Product Two");
            Console.WriteLine("Found product : {0}", product);

            transaction.CommitTransaction();
            Console.WriteLine("Done");
        }

        public static void DisplayProductsByCategory()
        {
            Console.WriteLine("Display Products By Category");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);

            // With the data from CreateProducts, the products created with HW are Product Two and
            // Product Three.
            Dalsato.Sample.Product[] products = Dalsato.Sample.Product.ReadCategorySearch(
                transaction, Dalsato.Sample.ProductCategory.HW);

            foreach (Dalsato.Sample.Product product in products)
                Console.WriteLine("SW product: {0}", product);
            transaction.CommitTransaction();

            Console.WriteLine("Done");
        }

        public static void ModifyProduct()
        {
            Console.WriteLine("Modify Product");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);

            // The read and the Update share one transaction, so the new description is kept only
            // once CommitTransaction runs.
            Dalsato.Sample.Product product = Dalsato.Sample.Product.ReadName(transaction, "Product Two");
            product.Description = "This product just got better";
            product.Update(transaction);

            transaction.CommitTransaction();
            Console.WriteLine("Done");
        }

        public static void CreateOrder()
        {
            Console.WriteLine("Create Order");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);

            Dalsato.Sample.Order order = new Dalsato.Sample.Order();
            order.Code = 12345;

            Dalsato.Sample.OrderLine orderLine = new Dalsato.Sample.OrderLine();
            Dalsato.Sample.Product product = Dalsato.Sample.Product.ReadName(transaction, "Product One");
            // Links the line to the product object read inside this same transaction.
            orderLine.Product.Set(product);
            orderLine.Shipping = 2.50M;
            // With the prices set earlier, this line covers 5 units of Product One at 12.50 plus
            // 2.50 shipping.
            orderLine.Quantity = 5M;
            order.OrderLines.Add(orderLine);

            Dalsato.Sample.OrderLine orderLine2 = new Dalsato.Sample.OrderLine();
            Dalsato.Sample.Product product2 = Dalsato.Sample.Product.ReadName(transaction, "Product Two");
            orderLine2.Product.Set(product2);
            orderLine2.Shipping = 1.50M;
            orderLine2.Quantity = 7M;
            order.OrderLines.Add(orderLine2);

            // The order is inserted first and each line afterwards with its own Insert call.
            // Adding a line to OrderLines does not insert it here.
            order.Insert(transaction);
            orderLine.Insert(transaction);
            orderLine2.Insert(transaction);

            transaction.CommitTransaction();
            Console.WriteLine("Done");
        }

        public static void DisplayOrder()
        {  
            Console.WriteLine("Display Order");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);
 
            Dalsato.Sample.Order[] orders = Dalsato.Sample.Order.ReadAll(transaction);

            foreach (Dalsato.Sample.Order order in orders)
            {
                // Called before Total and OrderLines are read, so both use the data loaded in this
                // transaction.
                order.LoadData(transaction);
                Console.WriteLine("Order: {0} {1}", order, order.Total);

                foreach (Dalsato.Sample.OrderLine orderLine in order.OrderLines)
                    Console.WriteLine("    {0} {1}", orderLine.Product.Get().Category, orderLine);
            }
          transaction.CommitTransaction();
          Console.WriteLine("Done");
        }

        public static void DeleteOrder()
        {  
            Console.WriteLine("Delete Order");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);
 
            Dalsato.Sample.Order[] orders = Dalsato.Sample.Order.ReadAll(transaction);
            // Each order returned by ReadAll is deleted in one transaction. This runs before
            // DeleteProducts removes the products the lines refer to.
            foreach (Dalsato.Sample.Order order in orders)
                order.Delete(transaction);

            transaction.CommitTransaction();
            Console.WriteLine("Done");
        }

        public static void DeleteProducts()
        {
            Console.WriteLine("Delete Products");

            Dalsato.Sample.DataAccessTransaction transaction =
                Dalsato.Sample.DataAccessController.StartTransaction(user);

            Dalsato.Sample.Product[] products = Dalsato.Sample.Product.ReadAll(transaction);

            // Removes every product ReadAll returns, not only the three created in this run.
            foreach (Dalsato.Sample.Product product in products)
                product.Delete(transaction);

            transaction.CommitTransaction();

            Console.WriteLine("Done");
        }
    }
}
