// Stands in for the WooCommerce shop: starts the in-memory shop server (see ShopApp).
WooCommerceShop.ShopApp.Build(args).Run();
